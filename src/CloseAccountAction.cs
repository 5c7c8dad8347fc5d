/*
 * Hides the account popup, returns the back UI to its home state without fading, and restores full
 * opacity on both lists.
 */
using UnityEngine;
using Quabevia;

[CreateAssetMenu (menuName = "PluggableAI/Actions/AccountScreen/CloseAccount")]
public class CloseAccountAction : Action 
{
	public override void Act (StateController controller)
	{
        GalleryStateController myController = (GalleryStateController)controller;
        CloseAccount(myController);
    }

    void CloseAccount(GalleryStateController controller)
    {
        controller.AccountPopupController.Hide();
        controller.BackUiController.SetState(BackUi.State.Home, false);
        controller.SideListController.SetAlpha(1);
        controller.MainListController.SetAlpha(1);
    }
}
