/*
 * Opens the recommended tab. Both lists are reset, then the loading, side and main views are
 * shown. Scroll info is hidden, main-list buttons show title and date, and the side list is given
 * the recommended provider to load from.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Platforms.Generic;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/TabClicks/Recommended",
    fileName = "RecommendedTabClickAction")]
public class RecommendedTabClickAction : TabClickAction
{
    protected override void SetupMenu(GalleryStateController controller)
    {
        // The reset runs before StartController, so old entries are gone before the new provider
        // fills the side list.
        ResetSideList(controller);
        ResetMainList(controller);
        StartController(controller);
    }

    protected override void StartController(GalleryStateController controller)
    {
        controller.LoadingController.Show();
        controller.SideListController.Show();
        controller.MainListController.Show();
        controller.MenuController.SetFilterAvailable(true);
        ScrollInfo.ShowScrollInfo = false;
        MainListButton.MetadataFormat = VRGallery.MetadataFormat.TitleWithDate;
        
        IContentProvider contentProvider = ProviderFactory.Get(ProviderType.RecommendedSideList);
        controller.SideListController.SetContentList(contentProvider);
    }
}
