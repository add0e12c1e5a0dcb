// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System;

namespace UnityEngine
{
    /// <summary>
    /// The loop's clock: EngineHost.Frame advances it by EngineHost.FrameTime.
    /// </summary>
    public static class Time
    {
        internal static double _time;
        internal static int _frameCount;
        internal static bool _inFixedStep;

        public static float time { get { return (float)_time; } }

        /// <summary>Inside FixedUpdate this is the fixed step, as in the engine.</summary>
        public static float deltaTime { get { return _inFixedStep ? fixedDeltaTime : EngineHost.FrameTime; } }

        public static float fixedDeltaTime { get { return 0.02f; } }

        public static int frameCount { get { return _frameCount; } }
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3
    }

    /// <summary>
    /// Logs go to EngineHost.Logs.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Add(LogType.Log, message); }
        public static void LogWarning(object message) { Add(LogType.Warning, message); }
        public static void LogError(object message) { Add(LogType.Error, message); }

        private static void Add(LogType type, object message)
        {
            EngineHost.Logs.Add((type, message?.ToString() ?? "Null"));
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13
    }

    /// <summary>
    /// A built player that is running.
    /// </summary>
    public static class Application
    {
        public static bool isPlaying { get { return true; } }

        /// <summary>The version the build settings give; the stand-in has one build.</summary>
        public static string version { get { return "1.0"; } }

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
    }
}
