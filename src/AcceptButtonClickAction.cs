/*
 * Applies the account chosen on the account screen. It closes the popup, restores full list
 * opacity and the home back state, and shows the lists. It then points the photo service at that
 * account's credentials, stores its email as the last used account, and calls StartController. The
 * selected entry's DisplayName supplies the email used for the header text, the account lookup and
 * the saved preference.
 */
using Solutions.ContentManaging.Models;
using Solutions.GooglePhotosAPI;
using Solutions.GooglePhotosAPI.Model;
using GooglePhotos = Solutions.GooglePhotosAPI.GooglePhotos;
using UnityEngine;
using Quabevia;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/AccountScreen/AcceptButtonClick")]
public class AcceptButtonClickAction : GooglePhotosTabClickAction
{
	public override void Act(StateController controller)
	{
        // The cast throws InvalidCastException unless the running controller is a
        // GalleryStateController.
        GalleryStateController myController = (GalleryStateController)controller;
        
		OpenCloudgrid(myController);
    }
    
    void OpenCloudgrid(GalleryStateController controller)
    {
        Content content = Cloud.AccountListFileSelected;

        controller.CloudHeaderController.Hide(false);
        controller.MainListController.SetAlpha(1);
        controller.SideListController.SetAlpha(1);
        controller.BackUiController.SetState(BackUi.State.Home, false);

        controller.SideListController.UpdateSideButtonColor(content);
        controller.MainListController.ResetScrollComponents();
        controller.AccountPopupController.Hide();

        controller.CloudHeaderController.EnableAccountButton(true);

        //Initialize the Account Manager using current Account
        string currentEmailAddress = Cloud.AccountListFileSelected.DisplayName.Split('/')[0];

        controller.CloudHeaderController.SetEmailText(currentEmailAddress);

        //Load Current account list
        controller.MainListController.EnableCurrentFileLoadDelegate();
        controller.LoadingController.Show(false);
        controller.MainListController.Show();
        controller.SideListController.Show();
        controller.MenuController.SetFilterAvailable(false);

        ScrollInfo.ShowScrollInfo = false;

        // Credentials are switched before the load delegates are re-enabled and StartController
        // runs.
        Account selectedAccount = AccountManager.GetByEmail(currentEmailAddress);
        GooglePhotos.SetCredentials(selectedAccount);

        // Save writes the preference out at once instead of leaving it until the application
        // quits.
        PlayerPrefs.SetString("LastGoogleCloudAccount", currentEmailAddress);
        PlayerPrefs.Save();

        //Even though if its already loaded when you click on another account,account is not getting loaded
        controller.SideListController.EnableCurrentFileLoadDelegate();
        controller.MainListController.EnableCurrentFileLoadDelegate();

        StartController(controller);
    }
}
