// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System;

namespace UnityEngine
{
    // The loop's clock: EngineHost.Frame advances it by EngineHost.FrameTime.
    public static class Time
    {
        internal static double _time;
        internal static int _frameCount;
        internal static bool _inFixedStep;

        public static float time => (float)_time;
        public static float deltaTime => _inFixedStep ? fixedDeltaTime : EngineHost.FrameTime;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount => _frameCount;
    }

    public enum LogType
    {
        Error = 0,
        Log = 3
    }

    // Logs go to EngineHost.Logs.
    public static class Debug
    {
        public static void Log(object message) => EngineHost.Logs.Add((LogType.Log, message?.ToString() ?? "Null"));
        public static void LogError(object message) => EngineHost.Logs.Add((LogType.Error, message?.ToString() ?? "Null"));
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static bool isPlaying => true;

        // The build's version; the stand-in is one build.
        public static string version => "1.0";

        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
    }
}
