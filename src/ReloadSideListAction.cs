/*
 * Shows the side list with filtering turned off and fills it from the Google Photos side-list
 * provider; the main list is not touched.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/ReloadSideList")]
public class ReloadSideListAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController) controller;
        RefreshSideList(contr);
    }

    private static void RefreshSideList(GalleryStateController controller)
    {
        controller.SideListController.Show(null);
        controller.MenuController.SetFilterAvailable(false);

        ScrollInfo.ShowScrollInfo = false;

        // No parent file is given to the factory here, unlike the grid actions that pass the
        // selected file.
        var contentProvider = ProviderFactory.Get(ProviderType.GooglePhotosSideList, null);
        controller.SideListController.SetContentList(contentProvider, Vector2.zero);
    }
}
