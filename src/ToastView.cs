/*
 * Shows a message by writing a string into the Text component that the inspector population step
 * stores on this view.
 */
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

public class ToastView : View
{
    [SerializeField] [InspectorPopulated] Text text;

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        // SetText writes to this reference, so it stays unset until this method runs.
        text = InspectorUtils.GetFirstComponentInHierarchy<Text>(gameObject);
    }

    public void SetText(string text)
    {
        this.text.text = text;
    }
}
