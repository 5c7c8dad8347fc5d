/*
 * Turns a cloud load time-out into a visible error: the loading indicator is hidden, a fixed,
 * untranslated warning text is put on the grid and the main list is shown.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/CloudTimeOutAction")]
public class CloudTimeOutAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController)controller;
        SetTimeOutGrid(galleryStateController);
    }

    private void SetTimeOutGrid(GalleryStateController controller)
    {
        controller.LoadingController.Hide(null);
        controller.MainListController.SetGridWarningText("Error Connection");
        controller.MainListController.Show();
    }
}   
