// Not a Java class: the device's threads as the engine sees them. Every result the Java side
// reports goes back through UnityPlayer.UnitySendMessage (EngineLoop.Post); work that advances with
// time (a playing video and its subtitles) runs once per frame in the Update of a hidden object
// ("AndroidDevice.Looper", kept across scene loads) while it lasts. The clock is Time.time.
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
