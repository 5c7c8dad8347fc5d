/*
 * Handles a click on a local side-list entry by clearing the main grid and showing one of three
 * grids: the mocked album when the entry's name equals the configured video folder, the
 * media-server grid, or the USB grid. Index arithmetic accounts for the configured folder entry,
 * which shifts later entries by one. Each branch sets breadcrumb, sub-action context, load
 * delegate and provider, or shows a warning when its source is unavailable. The USB and
 * media-server paths then raise GridList.USBClick or GridList.DLNAClick, which DlnaClickDecision
 * reads.
 */
using Platforms.Generic;
using Quabevia;
using Solutions.Platforms;
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ExternalSideListClick")]
public class ExternalSideListClickAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        ShowExternalGrid(galleryStateController);
    }

    private static void ShowExternalGrid(GalleryStateController controller)
    {
        ResetMainList(controller);
        GridList.DirectoryLevel = 0;

        var clickedSide = GridList.SideListSelectedFile;

        controller.SideListController.UpdateSideButtonColor(clickedSide);

        GridList.FirstGridSelectedFile = clickedSide;

        // The name test runs before the index switch, so the configured folder entry never reaches
        // the USB or media-server branches.
        if(clickedSide.DisplayName == Cfg.VideoFolderName)
        {
            ShowMockedAlbum(controller);
        }
        else
        {
            // Counted after the cfg folder entry: 1 is the media server; 0 and every other index go to USB.
            switch (clickedSide.Index - (string.IsNullOrEmpty(Cfg.VideoFolderName) ? 0 : 1))
            {
                // Example: with a folder name configured, index 2 gives 2 - 1 = 1 and opens the
                // media server, while index 1 gives 0 and opens USB.
                case 0:
                    ShowUsbGrid(controller);
                    break;
                case 1:
                    ShowDlnaGrid(controller);
                    break;
                default:
                    ShowUsbGrid(controller);
                    break;
            }
        }        
    }

    private static void ResetMainList(GalleryStateController controller)
    {
        // Scroll state is reset and the old list destroyed before any branch runs, so a warning
        // branch shows an empty grid instead of the previous source's items.
        controller.MainListController.ResetScrollComponents();
        controller.MainListController.DestroyList();
    }

    private static void ShowUsbGrid(GalleryStateController controller)
    {
        controller.MainListController.DisconnectDlna();
        // Clears the loading hook that ShowDlnaGrid installs, so it does not carry over to the USB
        // grid.
        controller.MainListController.OnRecreate = null;

        if (OTGService.otgConnected)
        {
            controller.LoadingController.Show();

            controller.MainListController.SetupBreadcrumb(BreadcrumbType.Usb);
            controller.MainListController.EnableCurrentFileLoadDelegate();

            ((Solutions.ContentManaging.Models.File)GridList.SideListSelectedFile).Data = OTGService.otgRoot;

            // The side entry's Data was just set to the OTG root, so the Usb provider is built for
            // the storage root.
            var provider = ProviderFactory.Get(Solutions.ContentManaging.ProviderType.Usb, GridList.SideListSelectedFile);
            controller.MainListController.SetContentList(provider, new Vector2(4, 3));

            controller.GridSubActionController.SetContext(GridSubActionController.Context.SortBy);
        }
        else
        {
            controller.LoadingController.Hide();
            controller.GridSubActionController.SetContext(GridSubActionController.Context.None);
            controller.MainListController.ClearBreadcrumb();
            controller.MainListController.ScrollController.EnableGoToBegin(false);

            // Only the headset model string tested here gets the unsupported-OTG message; every
            // other headset is told no USB is connected.
            if ("SM-R3250".Equals(PlatformService.VrHmd)) {
                controller.MainListController.SetGridWarningText (I18N.Get ("error_msg_otg_unsupported"));
            }
            else {
                controller.MainListController.SetGridWarningText (I18N.Get ("error_msg_no_usb_connected"));
            }

            controller.MainListController.BaseDestroyList();
        }

        // Set on both the connected and the disconnected path.
        GridList.USBClick = true;
    }

    private static void ShowMockedAlbum(GalleryStateController controller)
    {
        controller.AccountPopupController.Hide();
        // The album has no folders and no sorting: a USB or network breadcrumb and sub-action go.
        controller.MainListController.ClearBreadcrumb();
        controller.GridSubActionController.SetContext(GridSubActionController.Context.None);
		controller.MainListController.EnableCurrentFileLoadDelegate();
		controller.LoadingController.Show ();

		controller.MainListController.Show ();
        controller.SideListController.Show ();

        // Filtering is turned off for the mocked album, while CloudSideListClickAction turns it on
        // for the cloud grid.
        controller.MenuController.SetFilterAvailable (false);

        ScrollInfo.ShowScrollInfo = false;

		var provider = Platforms.Generic.ProviderFactory.Get (Solutions.ContentManaging.ProviderType.MockedAlbumList);

		controller.MainListController.SetContentList (provider, Vector2.zero);
    }

    private static void ShowDlnaGrid(GalleryStateController controller)
    {
        // The current-file load delegate is disabled for the media-server grid, unlike the USB and
        // mocked-album grids, which enable it.
        controller.MainListController.DisableCurrentFileLoadDelegate();
        controller.GridSubActionController.SetContext(GridSubActionController.Context.Scan);

        // The hook shows loading on each recreate of the list; ShowUsbGrid, BackToHomeAction and
        // OpenViewerAction clear it again.
        controller.MainListController.OnRecreate = () => controller.LoadingController.Show();

        if (Solutions.Platforms.PlatformService.IsInternetAvailable())
        {
            controller.LoadingController.Show();

            controller.MainListController.SetupBreadcrumb(BreadcrumbType.MediaServer);

            ((Solutions.ContentManaging.Models.File)GridList.SideListSelectedFile).Data = "MediaServerXROOTY1Z";

            // The side entry now carries the root marker in Data, the same value
            // DLNAFolderClickAction tests to choose the DlnaServer provider.
            var provider = ProviderFactory.Get(Solutions.ContentManaging.ProviderType.DlnaServer, GridList.SideListSelectedFile);
            controller.MainListController.SetContentList(provider, new Vector2(4, 3));
        }
        else
        {
            controller.LoadingController.Hide();
            controller.MainListController.ClearBreadcrumb();
            controller.MainListController.SetGridWarningText(I18N.Get("error_msg_couldnt_connect_network"));
            controller.MainListController.BaseDestroyList();
        }

        // Raised even when offline; DlnaClickDecision consumes it on its next check and returns
        // true only for the media-server index.
        GridList.DLNAClick = true;
    }
}
