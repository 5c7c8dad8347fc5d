/*
 * After a denied permission, leaves the home screen for the cloud screen. It shows an error toast,
 * sets the title and back button, hides home, starts Google Photos authorization and opens the
 * account popup with a message.
 */
using Solutions.Platforms;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Home/DenyPermission")]
public class DenyPermissionAction : Quabevia.Action {

    public override void Act(StateController controller) {
        GalleryStateController contr = (GalleryStateController) controller;
        ShowAddAccountScreen(contr);
    }

    private void ShowAddAccountScreen(GalleryStateController controller) {
        CursorController.SetState(CursorController.State.Idle);
        // The toast gets a raw string, whereas the title below goes through I18N.Get first.
        controller.ToastController.Show("something_went_wrong_try_again_or_sign_in_to_your_account_again");
        controller.ScreenTitleController.SetTitle(I18N.Get("menu_cloud"), HomeMenu.Cloud);
        controller.BackUiController.SetState(BackUi.State.Home);
        controller.BackUiController.Show();
        controller.HomeController.Hide(false, null);
        PlatformService.GooglePhotosAuth();
        controller.AccountPopupController.Show();
        controller.NewAccountScreenController.ShowMessage("remove_your_phone_from_your_gearvr", "app_name");
    }
}
