// Stand-in for UnityEngine.Debug: writes to the console; errors and exceptions are also kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> Errors = new List<string>();
        public static bool isDebugBuild => true;
        public static bool Quiet;

        static void Write(string kind, object message)
        {
            if (!Quiet) Console.WriteLine(kind + message);
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message)
        {
            Errors.Add(message?.ToString());
            Write("Error: ", message);
        }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => LogError(e);
        /// <summary>
        /// Draws nothing; Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }
}
