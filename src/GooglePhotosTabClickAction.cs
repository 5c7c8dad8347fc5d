/*
 * Opens the cloud photos tab using connectivity, cached data and the last saved account. It either
 * shows a network warning, loads that account's album list into the side list, or starts
 * authentication with an account prompt. When the album side list loads, the main list is filled
 * from a separate provider, and a cloud header appears once the main list loads.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using Platforms.Generic;
using Solutions.GooglePhotosAPI;
using Solutions.GooglePhotosAPI.Model;
using Solutions.Platforms;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;
using Account = Solutions.GooglePhotosAPI.Model.Account;
using AccountManager = Solutions.GooglePhotosAPI.AccountManager;
using GooglePhotos = Solutions.GooglePhotosAPI.GooglePhotos;

[CreateAssetMenu(menuName = "PluggableAI/Actions/TabClicks/GooglePhotos",
    fileName = "GooglePhotosTabClickAction")]
public class GooglePhotosTabClickAction : TabClickAction
{
    private bool _firstFileFound;
    private int _sideIndex;
    private GoogleAccountListProvider provider;

    protected override void SetupMenu(GalleryStateController controller)
    {
        ResetMainList(controller);
        StartController(controller);
    }

    protected override void StartController(GalleryStateController controller)
    {
        controller.MenuController.SetFilterAvailable(true);

        // The email of the last used account, or an empty string when none was saved.
        var account = PlayerPrefs.GetString("LastGoogleCloudAccount", string.Empty);
        // Registered before any provider is created, so timeouts, failed requests and end-of-list
        // reach GridList's flags.
        EnableExceptions();

        // When offline with nothing cached for this account, there is nothing to show, so both
        // lists are emptied and the grid shows a network error. When offline with a cache, the
        // code falls through to normal loading.
        if (!PlatformService.IsInternetAvailable() && string.IsNullOrEmpty(CacheDatabase.GetMediaListList("GooglePhotos", account)))
        {
            controller.LoadingController.Hide();
            controller.MainListController.Show();
            controller.MainListController.ClearBreadcrumb();
            controller.MainListController.SetGridWarningText(I18N.Get("error_msg_couldnt_connect_network"));
            controller.MainListController.BaseDestroyList();
            controller.SideListController.BaseDestroyList();
        }
        else
        {
            // For a saved account, its credentials are set before the album provider is created,
            // and the main list is hidden while the side list loads the albums.
            if (account != string.Empty)
            {
                Account newAccount = AccountManager.GetByEmail(account);
                GooglePhotos.SetCredentials(newAccount);

                controller.LoadingController.Show();
                controller.SideListController.Show();
                controller.MainListController.Hide(false, null);
                controller.MainListController.EnableCurrentFileLoadDelegate();
                controller.SideListController.EnableCurrentFileLoadDelegate();
                var contentProvider = ProviderFactory.Get(ProviderType.GooglePhotosAlbumList);
                controller.SideListController.SetContentList(contentProvider);
            }
            else
            {
                // With no saved account, authentication and the account popup start only when the
                // app was not launched through the cloud entry.
                if (!Cloud.StartAppByCloud)
                {
                    PlatformService.GooglePhotosAuth();
                    controller.SideListController.Hide(false, null);
                    controller.MainListController.Hide(false, null);
                    controller.MainListController.BaseDestroyList();
                    controller.SideListController.BaseDestroyList();
                    controller.AccountPopupController.Show();
                    controller.NewAccountScreenController.ShowMessage("remove_your_phone_from_your_gearvr", "app_name");
                }
            }
        }

        // Reset after either branch, so the cloud-launch flag affects only the first tab opening
        // after it is set.
        Cloud.StartAppByCloud = false;
    }

    private void EnableExceptions()
    {
        GooglePhotos.OnTimeOut = delegate { GridList.TimeOut = true; };
        GooglePhotos.OnErrorRequest = delegate { GridList.TimeOut = true; };
        GooglePhotos.NoMoreItems = delegate { GridList.HideLoading = true; };
    }

    protected override void OnMainListLoaded(GalleryStateController controller, Content file)
    {
        base.OnMainListLoaded(controller, file);
        controller.CloudHeaderController.Show();
    }

    /// <summary>
    /// After the base handling, the main list is given its own provider, so it starts filling only
    /// once the album side list has loaded.
    /// </summary>
    protected override void OnSideListLoaded(GalleryStateController controller, Content file)
    {
        base.OnSideListLoaded(controller, file);
        var contentProvider = ProviderFactory.Get(ProviderType.GooglePhotosMainList);
        controller.MainListController.SetContentList(contentProvider);
    }
}
