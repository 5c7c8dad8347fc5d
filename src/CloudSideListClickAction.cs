/*
 * Handles a click on a Google Photos side-list entry: it resets the grid to the top level,
 * highlights the entry, then either shows a no-connection warning or loads the cloud grid. The
 * warning appears only when there is no internet and the cache database returns a null or empty
 * media list for the last account and the entry's cloud id. The last account email, kept in
 * PlayerPrefs, feeds that cache lookup, the header text and the credential lookup.
 */
using Solutions.Platforms;
using Quabevia;
using UnityEngine;
using Solutions.GooglePhotosAPI.Model;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/CloudSideListClickAction")]
public class CloudSideListClickAction : Action
{
    /// <summary>
    /// Static, so every instance of this action asset shares it; each click rewrites it from
    /// PlayerPrefs.
    /// </summary>
    private static string googleAccount;

    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        ShowExternalGrid(galleryStateController);
    }

    private static void ShowExternalGrid(GalleryStateController controller)
    {
        GridList.DirectoryLevel = 0;

        var clickedSide = GridList.SideListSelectedFile;

        controller.SideListController.UpdateSideButtonColor(clickedSide);

        controller.MainListController.ResetScrollComponents();

        googleAccount = PlayerPrefs.GetString ("LastGoogleCloudAccount");
        // Example: offline with a non-empty cached list for this account and cloud id, the test is
        // false and the cloud grid still loads; offline with nothing cached, the warning is shown.
        if (!PlatformService.IsInternetAvailable ()
            && string.IsNullOrEmpty (Solutions.GooglePhotosAPI.CacheDatabase.GetMediaListList ("GooglePhotos", googleAccount, ((Solutions.ContentManaging.Models.File)GridList.SideListSelectedFile).CloudId)))
        {
            ShowNoInternetConnection(controller);
        }
        else
        {
            ShowCloudGrid(controller);
            // Called only on the grid path, after SetContentList, so the deep-link robot is not
            // told about a list on the offline path.
            controller.DeepLinkRobot.OnListLoaded();
        }
            
    }

    private static void ShowCloudGrid(GalleryStateController controller)
    {
            
        controller.AccountPopupController.Hide ();

        controller.CloudHeaderController.EnableAccountButton (true);
        controller.CloudHeaderController.SetEmailText (PlayerPrefs.GetString ("LastGoogleCloudAccount"));

        controller.MainListController.EnableCurrentFileLoadDelegate ();
        controller.LoadingController.Show ();

        controller.MainListController.Show ();
        controller.SideListController.Show ();

        controller.MenuController.SetFilterAvailable (true);

        ScrollInfo.ShowScrollInfo = false;

        googleAccount = PlayerPrefs.GetString ("LastGoogleCloudAccount");

        Account curAccount = Solutions.GooglePhotosAPI.AccountManager.GetByEmail (googleAccount);

        // Credentials are set before the provider is built, so the provider is created after the
        // account just looked up by email is in place.
        Solutions.GooglePhotosAPI.GooglePhotos.SetCredentials (curAccount);
        var provider = Platforms.Generic.ProviderFactory.Get (Solutions.ContentManaging.ProviderType.GooglePhotosMainList, GridList.SideListSelectedFile);

        controller.MainListController.SetContentList (provider, Vector2.zero);
    }

    private static void ShowNoInternetConnection(GalleryStateController controller)
    {
        controller.LoadingController.Hide();
        controller.MainListController.Show();
        controller.MainListController.ClearBreadcrumb();
        controller.MainListController.SetGridWarningText(I18N.Get("error_msg_couldnt_connect_network"));
        controller.MainListController.BaseDestroyList();
    }

}
