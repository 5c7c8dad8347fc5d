/*
 * Opens a clicked media-server folder in the main grid: shows loading, enables the current-file
 * load delegate, builds a media-server breadcrumb and loads a provider for the selection. The root
 * entry gets the DlnaServer provider, any other folder the Dlna one.
 */
using Platforms.Generic;
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/DLNAFolderClick")]
public class DLNAFolderClickAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        ShowFolderContent(galleryStateController);
    }

    private static void ShowFolderContent(GalleryStateController controller)
    {
        controller.LoadingController.Show(null);

        controller.MainListController.EnableCurrentFileLoadDelegate();
        controller.MainListController.SetupBreadcrumb(GridList.MainListSelectedFile, BreadcrumbType.MediaServer);

        var providerType = IsDlnaRoot()
            ? Solutions.ContentManaging.ProviderType.DlnaServer
            : Solutions.ContentManaging.ProviderType.Dlna;

        var provider = ProviderFactory.Get(providerType, GridList.MainListSelectedFile);

        controller.MainListController.SetContentList(provider, new Vector2(4, 3));

        GridList.FirstGridSelectedFile = GridList.MainListSelectedFile;
    }

    private static bool IsDlnaRoot()
    {
        // A null or non-File selection gives false and so the Dlna provider; the compared marker
        // is the string ExternalSideListClickAction writes into the side entry's Data.
        var folder = GridList.MainListSelectedFile as Solutions.ContentManaging.Models.File;
        if (folder != null)
        {
            return folder.Data == "MediaServerXROOTY1Z";
        }

        return false;
    }
}
