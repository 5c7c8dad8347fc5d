/*
 * Opens the pictures tab. Both lists are reset, and the side list gets the pictures provider, with
 * date-and-location metadata and scroll info shown. The first main-list load with content records
 * the total content size.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Platforms.Generic;
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/TabClicks/Pictures",
    fileName = "PicturesTabClickAction")]
public class PicturesTabClickAction : TabClickAction
{
    /// <summary>
    /// Held per action instance, so the size event is sent once for that instance.
    /// </summary>
    private bool firstTimeOpened = true;
    
    protected override void SetupMenu(GalleryStateController controller)
    {
        ResetSideList(controller);
        ResetMainList(controller);
        StartController(controller);
    }

    protected override void StartController(GalleryStateController controller)
    {
        controller.SideListController.Show();
        controller.MainListController.Show();
        controller.LoadingController.Show();
        controller.MenuController.SetFilterAvailable(true);
        ScrollInfo.ShowScrollInfo = true;

        MainListButton.MetadataFormat = VRGallery.MetadataFormat.DateWithLocation;
        IContentProvider contentProvider = ProviderFactory.Get(ProviderType.PicturesSideList);
        controller.SideListController.SetContentList(contentProvider);
    }

    protected override void OnMainListLoaded(GalleryStateController controller, Solutions.ContentManaging.Models.Content file)
    {
        base.OnMainListLoaded(controller, file);
        // An empty load passes null, which neither sends the event nor clears the flag, so the
        // next load with content still reports.
        if (file != null && firstTimeOpened)
        {
            SAnalytics.RegisterEvent(GalleryEvents.TotalContentSize.ByAmount(controller.MainListController.GetContentSize()));
            firstTimeOpened = false;
        }        
    }
}
