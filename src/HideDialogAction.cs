/*
 * Closes the dialog and puts the back UI into its home state without fading, the same state the
 * account actions return to.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/HideDialog", fileName = "HideDialogAction")]
public class HideDialogAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController myController = (GalleryStateController)controller;
        HideDialog(myController);
    }

    void HideDialog(GalleryStateController controller)
    {
        controller.DialogController.Hide();
        controller.BackUiController.SetState(BackUi.State.Home, false);
    }
}
