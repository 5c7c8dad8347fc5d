/*
 * Opens the storage tab. Both lists are reset and all three views are shown. Filtering and scroll
 * info are off, the breadcrumb is hidden, and the side list gets the storage provider.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Platforms.Generic;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/TabClicks/Storage",
    fileName = "StorageTabClickAction")]
public class StorageTabClickAction : TabClickAction
{
    protected override void SetupMenu(GalleryStateController controller)
    {
        ResetSideList(controller);
        ResetMainList(controller);
        StartController(controller);
    }

    protected override void StartController(GalleryStateController controller)
    {
        controller.LoadingController.Show();
        controller.SideListController.Show();
        controller.MainListController.Show();
        // Filtering is turned off here, unlike in the other tabs.
        controller.MenuController.SetFilterAvailable(false);
        ScrollInfo.ShowScrollInfo = false;
        controller.MainListController.ShowBreadcrumb(false);
        IContentProvider contentProvider = ProviderFactory.Get(ProviderType.StorageSideList);
        controller.SideListController.SetContentList(contentProvider);
    }
}
