using UnityEngine;

namespace Solutions.InspectorPopulable.InspectorDrawer
{
    /// <summary>
    /// Opens a group of fields in the inspector; the group runs up to the field marked
    /// EndInspectorGroup, that field included.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class BeginInspectorGroupAttribute : PropertyAttribute
    {
    }
}
