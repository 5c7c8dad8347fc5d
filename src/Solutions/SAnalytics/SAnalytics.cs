/*
 * Static entry point that picks one backend by runtime platform on first use and forwards non-null
 * events to it. Android logs through the Java bridge, and every other platform, including 64-bit
 * Windows Store, discards events.
 */
using UnityEngine;

namespace Solutions.SAnalytics
{
    public static class SAnalytics
    {
        private static IRegisterer _current;

        static SAnalytics()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    _current = new AndroidRegisterer();
                    break;
                case RuntimePlatform.WSAPlayerX64:
                    _current = new DummyAnalytics();
                    break;
                default:
                    _current = new DummyAnalytics();
                    break;
            }
        }

        /// <summary>
        /// Null events are dropped silently. Overloads bind by compile-time type, so an IExtraEvent
        /// held in an IEvent variable lands here and its Extra is not sent.
        /// </summary>
        public static void RegisterEvent(IEvent e)
        {
            if (e==null) {
                return;
            }
            _current.RegisterEvent(e);
        }

        public static void RegisterEvent(IExtraEvent e)
        {
            if (e == null)
            {
                return;
            }
            _current.RegisterEvent(e);
        }

        public static void RegisterEvent(IValueEvent e)
        {
            if (e == null)
            {
                return;
            }
            _current.RegisterEvent(e);
        }
    }
}
