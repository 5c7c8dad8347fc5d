// Stand-in for the Unity engine's Time and Debug: the clock advances only as the host steps frames;
// logs go to the console.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The clock moves only through Advance, once per host step. So realtimeSinceStartup follows
    /// stepped unscaled time rather than the wall clock as in Unity.
    /// </summary>
    public static class Time
    {
        private static double _time, _unscaledTime;

        public static float time => (float)_time;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)_unscaledTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            _unscaledTime += dt;
            deltaTime = dt * timeScale;
            _time += deltaTime;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        /// <summary>Where log lines go; a host may replace it.</summary>
        public static Action<LogType, string> Sink = (type, message) =>
        {
            if (type == LogType.Log) Console.WriteLine(message);
            else Console.Error.WriteLine(type + ": " + message);
        };

        public static void Log(object message) => Sink(LogType.Log, message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Sink(LogType.Warning, message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Sink(LogType.Error, message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Sink(LogType.Exception, exception.ToString());
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
