// Stands in for com.unity3d.player.UnityPlayer (Unity's Android player class): the static
// `currentActivity` the C# side reads, and UnitySendMessage, the way every Java plug-in reports
// back. As on the device, a message is delivered on Unity's main thread on a later frame: it is
// queued with EngineLoop.Post and then sent to GameObject.Find(name) with SendMessage.
//
// For tests: Sent lists every message queued (game object, method, payload) in order, and
// MessageSent is raised as each one is queued (from whatever thread queued it).
using System;
using System.Collections.Generic;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>The running activity (there is one per process).</summary>
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        private static readonly List<string[]> _sent = new List<string[]>();

        /// <summary>Every message queued so far: {gameObject, method, payload}.</summary>
        public static IReadOnlyList<string[]> Sent
        {
            get { lock (_sent) return _sent.ToArray(); }
        }

        public static void ClearSent()
        {
            lock (_sent) _sent.Clear();
        }

        public static event Action<string, string, string> MessageSent;

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            lock (_sent) _sent.Add(new[] { gameObjectName, methodName, message });
            var h = MessageSent;
            if (h != null) h(gameObjectName, methodName, message);
            UnityEngine.EngineLoop.Post(() => UnityEngine.GameObject.Find(gameObjectName)?.SendMessage(methodName, message));
        }
    }
}
