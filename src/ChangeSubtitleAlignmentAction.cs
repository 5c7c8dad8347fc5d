/*
 * Applies the alignment held in SubtitlePopup.CurrentAlignment to the subtitle style controller
 * and persists it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ChangeSubtitleAlignment")]
public class ChangeSubtitleAlignmentAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        ChangeAlignment(galleryController);
    }

    private static void ChangeAlignment(GalleryStateController controller)
    {
        controller.StyleController.SetAlignment(SubtitlePopup.CurrentAlignment);

        // Stored as the enum's integer value under "AlignmentKey" in PlayerPrefs, so it can be
        // restored on a later run.
        PlayerPrefs.SetInt("AlignmentKey", (int) SubtitlePopup.CurrentAlignment);
    }
}
