/*
 * Loads the main grid for the side-list entry just clicked. The side list's provider type and the
 * entry's bucket id choose the main-list provider. That provider is built for the entry and set on
 * the main list. The clicked button is recolored, and on the Recommended home menu an analytics
 * event records the category name.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.Platforms;
using Solutions.SAnalytics;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/SideListClick")]
public class SideListClickAction : Quabevia.Action
{
	public override void Act(StateController controller) {
        SelectSideListButton((GalleryStateController)controller);
	}

	/*
	 * private:
	 */

    private static void SelectSideListButton(GalleryStateController controller) {
        controller.LoadingController.Show(false);
		controller.MainListController.EnableCurrentFileLoadDelegate();

        // The bucket id only matters when the side list uses AlbumSideList.
        ProviderType providerType = ChooseProviderType(controller.SideListController.GetProviderType(),
            GridList.SideListSelectedFile.BucketId);
        var contentProvider = ProviderFactory.Get(providerType, GridList.SideListSelectedFile);
		controller.MainListController.SetContentList(contentProvider);
		controller.SideListController.UpdateSideButtonColor(GridList.SideListSelectedFile);
        // The event is sent only on the Recommended menu, whichever provider was chosen above.
        if (Home.SelectedMenu == HomeMenu.Recommended)
        {
            SAnalytics.RegisterEvent(GalleryEvents.RecommendedCategory.ByCategoryName(GridList.SideListSelectedFile.DisplayName));
        }
    }

    /// <summary>
    /// Maps a side list provider to the provider for its items. For example, PicturesSideList maps to
    /// PicturesMainList.
    /// </summary>
    private static ProviderType ChooseProviderType(ProviderType providerType,int bucketId)
    {
        switch (providerType)
        {
            case ProviderType.PicturesSideList:
                return ProviderType.PicturesMainList;
	        
            case ProviderType.RecommendedSideList:
                return ProviderType.RecommendedMainList;
	        
            case ProviderType.AlbumSideList:
                // Example: an album entry whose bucket id equals PlatformService.FavoritesBucketId
                // opens the favorites list; any other album bucket opens the album list.
                if (PlatformService.FavoritesBucketId == bucketId)
                {
                    return ProviderType.FavoriteMainList;
                }
                return ProviderType.AlbumMainList;
	        
            case ProviderType.GooglePhotosAlbumList:
                return ProviderType.GooglePhotosMainList;
	        
            // Any provider type not listed here maps to RecommendedMainList.
            default:
                return ProviderType.RecommendedMainList;
        }
    }
}
