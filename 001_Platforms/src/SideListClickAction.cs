using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.FileExtensions;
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

        // The side list's provider type is mapped to the matching type for per-item content.
        ProviderType providerType = ChooseProviderType(controller.SideListController.GetProviderType(),
            GridList.SideListSelectedFile.BucketId);
        var contentProvider = ProviderFactory.Get(providerType, GridList.SideListSelectedFile);
		controller.MainListController.SetContentList(contentProvider);
		controller.SideListController.UpdateSideButtonColor(GridList.SideListSelectedFile);
        // Category clicks are reported to analytics only from the Recommended menu.
        if (Home.SelectedMenu == HomeMenu.Recommended)
        {
            SAnalytics.RegisterEvent(GalleryEvents.RecommendedCategory.ByCategoryName(GridList.SideListSelectedFile.DisplayName));
        }
    }

    /// <summary>
    /// Maps a side list provider to the provider for its items. For example, LOCAL maps to
    /// OFFLINE_FILES.
    /// </summary>
    private static ProviderType ChooseProviderType(ProviderType providerType,int bucketId)
    {
        switch (providerType)
        {
            case ProviderType.LOCAL:
                return ProviderType.OFFLINE_FILES;
	        
            case ProviderType.GEAR360:
                return ProviderType.GEAR360_NO_BUCKET;
	        
            case ProviderType.GOOGLE_PHOTOS:
                // The favourites bucket gets its own provider. Every other Google Photos bucket
                // uses the no-bucket provider.
                if (PlatformService.FavoritesBucketId == bucketId)
                {
                    return ProviderType.GPFAVORITES;
                }
                return ProviderType.GOOGLE_PHOTOS_NO_BUCKET;
	        
            case ProviderType.GP_SEARCH:
                return ProviderType.GP_NO_BUCKET;
	        
            // Any provider type not listed here maps to GEAR360_NO_BUCKET.
            default:
                return ProviderType.GEAR360_NO_BUCKET;
        }
    }
}
