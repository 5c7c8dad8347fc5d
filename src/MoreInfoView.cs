using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Help panel with two tabs, the 3D viewing info and the open source licenses. Each tab shows its
/// own text panel; the texts are translated by their TextTranslate components.
/// </summary>
public class MoreInfoView : View
{
    public enum Content
    {
        Info3D,
        OpenSourceLicense
    }

    public GameObject Info3DGameObject;
    public GameObject OpenSourceGameObject;

    [BeginInspectorGroup]
    public CustomButton Info3DButton;
    [EndInspectorGroup]
    public CustomButton OpenSourceButton;

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        Info3DButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "Info3DButton");
        OpenSourceButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "OpenSourceButton");
    }

    /// <summary>
    /// Shows only the chosen text and marks its tab selected.
    /// </summary>
    public void DisplayText(Content content)
    {
        Info3DGameObject.SetActive(content == Content.Info3D);
        OpenSourceGameObject.SetActive(content == Content.OpenSourceLicense);

        Info3DButton.SetSelected(content == Content.Info3D);
        OpenSourceButton.SetSelected(content == Content.OpenSourceLicense);
    }
}
