// Stand-in for UnityEngine.Application: level loading through the host's scene builders, quit and URLs recorded.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying => true;
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isLoadingLevel => EngineHost.PendingLevel != null;
        // Host side: set by Quit, OpenURL and CaptureScreenshot.
        public static bool QuitRequested { get; internal set; }
        public static string LastOpenedURL { get; internal set; }
        public static string LastScreenshot { get; internal set; }
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PlatformGame");

        public static void LoadLevel(string name) => EngineHost.RequestLevel(name);
        public static void Quit() => QuitRequested = true;
        public static void OpenURL(string url) => LastOpenedURL = url;
        public static void CaptureScreenshot(string filename) => LastScreenshot = filename;
    }
}
