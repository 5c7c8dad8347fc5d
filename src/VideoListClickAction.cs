using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using Solutions.SAnalytics;
using UnityEngine;
using UnityEngine.Events;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

/// <summary>
/// Hides the menus and opens a horizontal list of videos next to the one playing.
/// </summary>
[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/VideoListClick")]
public class VideoListClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        HideMenu(galleryStateController, () => OpenVideoList(galleryStateController));
    }

    private static void HideMenu(GalleryStateController controller, UnityAction callback)
    {
        controller.Lock();
        controller.BackUiController.Hide();
        controller.MoreSubMenuController.Hide();
        // Here the callback waits on the main menu, unlike the subtitle and brightness actions,
        // which wait on the extra menu.
        controller.MenuController.Hide(callback);
    }

    private static void OpenVideoList(GalleryStateController controller)
    {
        StartVideoList(controller);
        
        controller.Unlock();
        
        SAnalytics.RegisterEvent(GalleryEvents.VideoListUsage.CachedEvent);
    }

    private static void StartVideoList(GalleryStateController controller)
    {
        controller.HorizontalListController.Show();
        var providerType = controller.VideoListController.GetProviderType();

        Content file;
        // Album, story, storage and cloud media are keyed by the selected grid file; folder and
        // recommended media by the selected side entry; anything else by the current file, or by
        // the viewer's file of the same source while the next video is still loading.
        switch (providerType)
        {
            case ProviderType.RecommendedContentVideoList:
            case ProviderType.StoryVideoList:
            case ProviderType.UsbVideos:
            case ProviderType.DlnaVideo:
                file = GridList.FirstGridSelectedFile;
                break;
            case ProviderType.PicturesVideoList:
            case ProviderType.RecommendedMainVideoList:
                file = GridList.SideListSelectedFile;
                break;
            default:
                file = Player.CurrentFile ?? Viewer.CurrentFile;
                break;
        }

        var contentProvider = Platforms.Generic.ProviderFactory.Get(providerType, file);
        // While the next video is still loading, the index the video list moved to stands for it.
        int index = Player.CurrentFile != null ? Player.CurrentFile.Index : controller.VideoListController.ScrollIndex;
        // The list starts one item before the current video so it has a neighbour on its left; for
        // example, index 5 starts at 4 and index 0 stays at 0.
        controller.HorizontalListController.SetContentList(contentProvider, default(Vector2),
            index > 0 ? index - 1 : index);
    }
}
