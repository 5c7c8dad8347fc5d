/*
 * Loads the file chosen in the horizontal list. The video list switches to that file's index, the
 * returned file becomes Player.CurrentFile, and Player.IsPlaying is set to true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/LoadVideoListFile")]
public class LoadVideoListFileAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        Player.CurrentFile = galleryController.VideoListController.ChangeFileToIndex(HorizontalList.CurrentFile.Index);
        Player.IsPlaying = true;
    }
}
