using Solutions.InputManager.Scripts;

namespace Solutions.InputManager.Utils
{
    public static class InputManagerUtils
    {
        /// <summary>
        /// True when every bit of flag is set in value, e.g. Oculus | Editor has Editor.
        /// </summary>
        public static bool HasFlag(PlatformType value, PlatformType flag)
        {
            return (value & flag) == flag;
        }
    }
}
