/*
 * Opens a clicked Google Photos folder in the main grid: shows loading, enables the current-file
 * load delegate and gives the list a GooglePhotosMainList provider built for the selected file.
 */
using Platforms.Generic;
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/CloudFolderClick")]
public class CloudFolderClickAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        ShowFolderContent(galleryStateController);
    }

    private static void ShowFolderContent(GalleryStateController controller)
    {
        controller.LoadingController.Show();

        controller.MainListController.EnableCurrentFileLoadDelegate();

        var provider = ProviderFactory.Get(Solutions.ContentManaging.ProviderType.GooglePhotosMainList, GridList.MainListSelectedFile);
        controller.MainListController.SetContentList(provider, new Vector2(4, 3));
        // Stored as the first grid selection, although OpenViewerAction builds the Google Photos
        // viewer from the side or main selection instead.
        GridList.FirstGridSelectedFile = GridList.MainListSelectedFile;
    }
}
