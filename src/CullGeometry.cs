/*
 * Finds a CanvasRenderer in the hierarchy when filled in from the inspector, and sets it to cull
 * its geometry in Awake, so the field must already be populated.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;

public class CullGeometry : MonoBehaviour, IInspectorPopulable {
    [SerializeField, InspectorPopulated]
    private CanvasRenderer renderer;

    public void PopulateOnInspector() {
        renderer = gameObject.GetFirstComponentInHierarchy<CanvasRenderer>();
    }

    private void Awake() {
        renderer.cull = true;
    }
}
