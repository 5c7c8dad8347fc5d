/*
 * Pushes the style index selected in the subtitle popup to both the subtitle renderer and the
 * style controller, then persists it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ChangeSubtitleStyle")]
public class ChangeSubtitleStyleAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        ChangeSubtitleStyle(galleryController);
    }

    private static void ChangeSubtitleStyle(GalleryStateController controller)
    {
        controller.SubtitleController.SetSubtitleStyle(SubtitlePopup.CurrentStyle);
        controller.StyleController.SetStyle(SubtitlePopup.CurrentStyle);

        // The same integer given to both controllers is saved under "StyleKey" in PlayerPrefs.
        PlayerPrefs.SetInt("StyleKey", SubtitlePopup.CurrentStyle);
    }
}
