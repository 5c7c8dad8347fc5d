/*
 * Fades out the side list, main list and header, and turns the account screen off. The new-account
 * message is shown only after the side list finishes hiding, because it is passed as that list's
 * hide callback.
 */
using UnityEngine;
using Quabevia;
using UnityEngine.Events;

[CreateAssetMenu (menuName = "PluggableAI/Actions/AccountScreen/AddNewAccountAction")]
public class AddNewAccountAction : Action
{
	public override void Act (StateController controller)
	{
        GalleryStateController myController = (GalleryStateController)controller;
        UnityAction onPopupClosed = () => myController.NewAccountScreenController.ShowMessage("remove_your_phone_from_your_gearvr", "app_name");
        ClosePopup(myController, onPopupClosed);
    }
    
    void ClosePopup(GalleryStateController controller, UnityAction callback)
	{
        controller.SideListController.SetAlpha(1);
        controller.MainListController.SetAlpha(1);
		controller.BackUiController.SetState(BackUi.State.Home, false);
        controller.LoadingController.Hide (false);
        controller.MainListController.Hide();
        // Only this hide carries the callback, so the message timing follows the side list alone.
        controller.SideListController.Hide(callback);
        controller.CloudHeaderController.Hide();
        controller.AccountPopupController.SetAccountScreenActive(false);
    }
}
