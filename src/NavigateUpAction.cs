/*
 * Moves one directory level up: the shared level counter is decremented before the main list
 * navigates, and ExitStorageGridDecision treats a level of zero or below as the top.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Actions/NavigateUp")]
public class NavigateUpAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        NavigateUp(galleryStateController);
    }

    private static void NavigateUp(GalleryStateController controller)
    {
        GridList.DirectoryLevel--;
        controller.MainListController.NavigateUp();
    }
}
