/*
 * Shows the grid sub-action button for a context. It sets a localized label and fades in, or hides
 * at once for None, and then resizes its own rect to fit the new label.
 */
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

public class GridSubActionView : View
{
    public CustomButton GridSubActionButton;
    public Text ButtonText;

    [SerializeField]
    private RectTransform rectTransform;

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();

        GridSubActionButton = InspectorUtils.GetFirstComponentInHierarchy<CustomButton>(gameObject);
        // The label is searched for under the button, so the button has to be found on the line
        // before.
        ButtonText = InspectorUtils.GetFirstComponentInHierarchy<Text>(GridSubActionButton);
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetContext(GridSubActionController.Context context)
    {
        switch (context)
        {
            case GridSubActionController.Context.SortBy:
                ButtonText.text = I18N.Get("option_sort_by");
                FadeIn();
                break;
            case GridSubActionController.Context.Scan:
                ButtonText.text = I18N.Get("scan");
                FadeIn();
                break;
            case GridSubActionController.Context.Reload:
                ButtonText.text = I18N.Get("reload");
                FadeIn();
                break;
            case GridSubActionController.Context.None:
                HideInstantly();
                break;
        }

        // Forces the text layout now, so preferredWidth reflects the label just assigned and not
        // the previous one.
        ButtonText.Rebuild(CanvasUpdate.Prelayout);
        // Width follows the text minus 8 units and height is kept: a preferred width of 120 gives
        // 112.
        rectTransform.sizeDelta = new Vector2(ButtonText.preferredWidth - 8f, rectTransform.rect.height);
    }
}
