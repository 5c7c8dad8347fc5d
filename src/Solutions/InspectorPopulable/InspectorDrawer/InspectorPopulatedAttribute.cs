using UnityEngine;

namespace Solutions.InspectorPopulable.InspectorDrawer
{
    /// <summary>
    /// Marks a field that PopulateOnInspector fills, so it is not set by hand.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class InspectorPopulatedAttribute : PropertyAttribute
    {
    }
}
