/*
 * Turns off back UI auto-hide and then fades the back UI out. Auto-hide is disabled first so it
 * can't act on the UI afterwards.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/BackUi/HideBackUi")]
public class HideBackUiAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController myController = (GalleryStateController)controller;
        HideBackUi(myController);
    }

    static void HideBackUi(GalleryStateController controller)
    {
        controller.BackUiController.SetAutoHideActive(false);
        controller.BackUiController.Hide();
    }
}
