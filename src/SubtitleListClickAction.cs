/*
 * Selects, in the subtitle list, the subtitle file most recently chosen in
 * SubtitlePopup.CurrentSubtitleFile.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/SubtitleListClick")]
public class SubtitleListClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        galleryController.SubtitleListController.SelectSubtitle(SubtitlePopup.CurrentSubtitleFile);
    }
}
