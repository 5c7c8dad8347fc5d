using UnityEngine;

namespace Solutions.InspectorPopulable.InspectorDrawer
{
    /// <summary>
    /// Closes the group opened by BeginInspectorGroup, after this field.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class EndInspectorGroupAttribute : PropertyAttribute
    {
    }
}
