/*
 * Each helper writes a new value through the ref only when it differs from the current one, and
 * returns true on a change and false otherwise.
 */
using System.Collections.Generic;

namespace UnityEngine.UI {
    internal static class SetPropertyUtility {
        public static bool SetColor(ref Color currentValue, Color newValue) {
            // Channels are compared exactly, so even a tiny float difference counts as a change.
            if (currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b && currentValue.a == newValue.a) {
                return false;
            }

            currentValue = newValue;
            return true;
        }

        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct {
            // Uses the type's default equality comparer.
            if (EqualityComparer<T>.Default.Equals(currentValue, newValue)) {
                return false;
            }

            currentValue = newValue;
            return true;
        }

        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class {
            // Two nulls count as unchanged. A null current value always takes the new value;
            // otherwise the current value's own Equals decides.
            bool bothNull = currentValue == null && newValue == null;
            bool unchanged = currentValue != null && currentValue.Equals(newValue);

            if (bothNull || unchanged) {
                return false;
            }

            currentValue = newValue;
            return true;
        }
    }
}
