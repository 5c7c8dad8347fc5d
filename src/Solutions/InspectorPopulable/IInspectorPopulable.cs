namespace Solutions.InspectorPopulable
{
    /// <summary>
    /// A component that fills its own serialized references from its hierarchy. The editor called
    /// PopulateOnInspector before the scene was saved; the desktop host calls it on each component.
    /// </summary>
    public interface IInspectorPopulable
    {
        void PopulateOnInspector();
    }
}
