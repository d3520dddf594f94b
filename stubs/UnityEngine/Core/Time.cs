// Stand-in for UnityEngine.Time: clocks advanced by EngineHost.Step, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Any value is kept here, unlike Unity, which rejects a negative time scale.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
    }
}
