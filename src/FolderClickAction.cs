/*
 * Opens a clicked USB folder in the main grid: shows loading, enables the current-file load
 * delegate, loads a Usb provider for the selected folder, builds a USB breadcrumb from it and
 * stores it as the first grid selection.
 */
using Platforms.Generic;
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/FolderClick")]
public class FolderClickAction : Action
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

        var provider = ProviderFactory.Get(Solutions.ContentManaging.ProviderType.Usb, GridList.MainListSelectedFile);
        controller.MainListController.SetContentList(provider, new Vector2(4, 3));
        controller.MainListController.SetupBreadcrumb(GridList.MainListSelectedFile, BreadcrumbType.Usb);

        // OpenViewerAction builds the UsbViewer provider from this first grid selection, so the
        // viewer lists the folder that was opened.
        GridList.FirstGridSelectedFile = GridList.MainListSelectedFile;
    }
}
