/*
 * Reloads the current grid by having the main list recreate its contents whenever the state
 * machine runs this action.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/DLNAReload")]
public class DLNAReloadAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        Reload(galleryStateController);
    }

    private static void Reload(GalleryStateController controller)
    {
        controller.MainListController.RecreateList();
    }
}
