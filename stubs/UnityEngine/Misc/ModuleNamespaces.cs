// Stand-in for three Unity engine namespaces the app imports without using anything from them
// (UnityEngine.Assertions, UnityEngine.Playables, UnityEngine.Rendering): each holds a small real
// member of Unity's so that the `using` directives resolve.
using System;

namespace UnityEngine.Assertions
{
    /// <summary>Thrown by a failed Assert (Unity raises it when assertions are set to throw).</summary>
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage)
            : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    /// <summary>Unity's assertion helpers: a failed check throws AssertionException.</summary>
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) throw new AssertionException("Value was False", message);
        }

        public static void IsFalse(bool condition, string message = null)
        {
            if (condition) throw new AssertionException("Value was True", message);
        }

        public static void IsNull(object value, string message = null)
        {
            var o = value as Object;
            bool isNull = !ReferenceEquals(o, null) ? o == null : value == null;
            if (!isNull) throw new AssertionException("Value was not Null", message);
        }

        public static void IsNotNull(object value, string message = null)
        {
            var o = value as Object;
            bool isNull = !ReferenceEquals(o, null) ? o == null : value == null;
            if (isNull) throw new AssertionException("Value was Null", message);
        }

        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!System.Collections.Generic.EqualityComparer<T>.Default.Equals(expected, actual))
                throw new AssertionException("Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }
    }
}

namespace UnityEngine.Playables
{
    /// <summary>Whether a playable is playing.</summary>
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
}

namespace UnityEngine.Rendering
{
    /// <summary>How a renderer casts shadows.</summary>
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
