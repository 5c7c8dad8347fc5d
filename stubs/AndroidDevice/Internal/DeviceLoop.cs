// Not a Java class: the device's "main looper" seen from the engine. Every result the Java side
// reports goes back through UnityPlayer.UnitySendMessage, which queues it with EngineLoop.Post for
// the start of the next frame; work that must advance with time (a playing video, a GIF) re-posts
// itself once per frame while it runs. The clock is the engine's (Time.time).
using System;
using System.Collections.Generic;

namespace AndroidDevice.Internal
{
    public static class DeviceLoop
    {
        /// <summary>Runs <paramref name="action"/> on the engine's main thread at the start of the next frame.</summary>
        public static void Post(Action action)
        {
            UnityEngine.EngineLoop.Post(action);
        }

        private static DeviceLooper _looper;
        internal static readonly List<Func<bool>> Ticks = new List<Func<bool>>();

        /// <summary>
        /// Calls <paramref name="tick"/> once per frame, from the next one on, until it returns false.
        /// The ticks run in the Update of a hidden, scene-independent object ("AndroidDevice.Looper"),
        /// the device's own thread as the engine sees it.
        /// </summary>
        public static void EveryFrame(Func<bool> tick)
        {
            lock (Ticks) Ticks.Add(tick);
            Post(EnsureLooper);
        }

        private static void EnsureLooper()
        {
            if (_looper != null) return;
            var go = new UnityEngine.GameObject("AndroidDevice.Looper");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _looper = go.AddComponent<DeviceLooper>();
        }

        /// <summary>The engine's clock in milliseconds (Time.time).</summary>
        public static double NowMs
        {
            get { return UnityEngine.Time.time * 1000.0; }
        }

        /// <summary>Finds the scene object by name and sends it the message (Unity's UnitySendMessage).</summary>
        public static void Deliver(string gameObjectName, string methodName, string message)
        {
            if (string.IsNullOrEmpty(gameObjectName) || string.IsNullOrEmpty(methodName)) return;
            var go = UnityEngine.GameObject.Find(gameObjectName);
            if (go == null)
            {
                UnityEngine.Debug.LogWarning("[AndroidDevice] UnitySendMessage: no GameObject '" + gameObjectName + "' for " + methodName);
                return;
            }
            go.SendMessage(methodName, message ?? string.Empty);
        }

        public static void Log(string text)
        {
            UnityEngine.Debug.Log("[AndroidDevice] " + text);
        }
    }

    /// <summary>Runs DeviceLoop's per-frame ticks.</summary>
    public sealed class DeviceLooper : UnityEngine.MonoBehaviour
    {
        private void Update()
        {
            Func<bool>[] ticks;
            lock (DeviceLoop.Ticks) ticks = DeviceLoop.Ticks.ToArray();
            foreach (var tick in ticks)
            {
                bool again;
                try { again = tick(); }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("[AndroidDevice] frame task failed: " + e);
                    again = false;
                }
                if (!again) lock (DeviceLoop.Ticks) DeviceLoop.Ticks.Remove(tick);
            }
        }
    }
}
