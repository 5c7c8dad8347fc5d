using UnityEngine;

namespace Solutions.InputManager.Utils
{
    /// <summary>
    /// Marker attribute only; it carries no data.
    /// </summary>
    public class EnumFlagAttribute : PropertyAttribute
    {
        public EnumFlagAttribute()
        {
            //empty constructor because the object does not need initialization
        }
    }
}
