/*
 * Switches from the image viewer to video playback. It clears swipe handling, shows the loading
 * view, resets the viewer, and hides the menus, pointer and reticle. It then activates the video
 * list with a load callback that makes each loaded file the player's current, playing file.
 * Subtitles are set up, and the list is filled from the video provider matching the viewer list's
 * provider, starting at the viewer's current file.
 */
using Quabevia;
using Solutions.CustomAnimator;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging;
using Solutions.VRBasics.Scripts;
using Platforms.Generic;
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/StartVideoPlayer")]
public class StartVideoPlayerAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;
        StartVideoPlayer(stateController);
    }

    private static void StartVideoPlayer(GalleryStateController controller)
    {
        Player.Completed = false;

        // The shared handler is cleared before being copied to the input manager, so both are null
        // during video playback. A later SetSwipeAction would also assign null until the handler
        // is set again.
        InputEvents.OnSwipeEvent = null;
        Solutions.InputManager.Scripts.InputManager.OnSwipe = InputEvents.OnSwipeEvent;

        HandHeld.CurrentMenuType = HandheldMenuController.MenuType.VideoMenu;
        controller.LoadingController.Show();
        controller.ViewerController.ResetViewer();
        controller.ViewerController.ResetAspectRatio();

        controller.MenuController.Hide(false);
        controller.BackUiController.Hide(false);
        SmoothPointer.PointerEnabled = false;
        controller.VideoReticleController.SetEnabled(false);

        controller.VideoListController.gameObject.SetActive(true);

        controller.VideoListController.EnableCurrentFileLoadDelegate();
        // Each file the video list loads becomes Player.CurrentFile, is flagged as updated and is
        // marked playing. The zoom decisions read Player.CurrentFile before Viewer.CurrentFile.
        controller.VideoListController.SetCurrentLoadDelegate((file) =>
        {
            Player.CurrentFileUpdated = true;
            Player.CurrentFile = file;
            Player.IsPlaying = true;
        });

        SetupVideoSubtitle(controller);

        IContentProvider contentProvider;
        ProviderType providerType = ChooseProvider(controller.ViewerListController.GetProviderType());
        controller.ViewerListController.CanRecreate = false;
        // The first two groups build their provider from the first grid selection. Any other type
        // uses the side list selection, or the main list selection when the side list has none.
        switch (providerType)
        {
            case ProviderType.DlnaVideo:
            case ProviderType.UsbVideos:
                contentProvider = ProviderFactory.Get(providerType, GridList.FirstGridSelectedFile);
                break;
            case ProviderType.RecommendedContentVideoList:
            case ProviderType.StoryVideoList:
                contentProvider = ProviderFactory.Get(providerType, GridList.FirstGridSelectedFile);
                break;
            default:
                Content selectedFile = GridList.SideListSelectedFile ?? GridList.MainListSelectedFile;
                contentProvider = ProviderFactory.Get(providerType, selectedFile);
                break;
        }

        controller.VideoListController.SetInitialContentToScroll(Viewer.CurrentFile);
        controller.VideoListController.SetContentList(contentProvider);
    }

    /// <summary>
    /// Serves as the viewer list's OnRecreate callback and only flags the player's file as updated.
    /// </summary>
    private static void UpdateVideoFile()
    {
        Player.CurrentFileUpdated = true;
    }

    /// <summary>
    /// Maps each viewer-list provider type to its video-list counterpart, e.g. AlbumViewerList
    /// gives AlbumVideoList. Any type not listed falls back to PicturesVideoList.
    /// </summary>
    private static ProviderType ChooseProvider(ProviderType providerType)
    {
        switch (providerType)
        {
            case ProviderType.MockedAlbumViewerList:
                return ProviderType.MockedAlbumVideoList;
            case ProviderType.UsbViewer:
                return ProviderType.UsbVideos;
            case ProviderType.FavoriteViewerList:
                return ProviderType.FavoriteVideoList;
            case ProviderType.PicturesViewerList:
                return ProviderType.PicturesVideoList;
            case ProviderType.AlbumViewerList:
                return ProviderType.AlbumVideoList;
            case ProviderType.RecommendedViewerList:
                return ProviderType.RecommendedMainVideoList;
            case ProviderType.DlnaViewer:
                return ProviderType.DlnaVideo;
            case ProviderType.RecommendedContentList:
                return ProviderType.RecommendedContentVideoList;
            case ProviderType.StoryViewerList:
                return ProviderType.StoryVideoList;
            case ProviderType.GooglePhotosViewerList:
                return ProviderType.GooglePhotosVideoList;
            default:
                return ProviderType.PicturesVideoList;
        }
    }

    /// <summary>
    /// Creates a subtitle texture sized for the viewer and hands it to the viewer. It registers the
    /// viewer's image toggle as the show delegate, then applies the saved style and alignment.
    /// </summary>
    private static void SetupVideoSubtitle(GalleryStateController controller)
    {
        Vector2 textureSize = controller.ViewerController.GetSubtitleTextureSize();
        controller.ViewerController.SetSubtitleImageTexture(
            controller.SubtitleController.CreateSubtitleTexture(textureSize));

        controller.ViewerListController.OnRecreate = UpdateVideoFile;
        // The subtitle style and alignment come from saved preferences; style defaults to Style1, and
        // alignment to -25 cast to Alignment.
        controller.SubtitleController.SetSubtitleStyle(PlayerPrefs.GetInt("StyleKey", (int)StyleController.Style.Style1));
        controller.SubtitleController.SetSubtitleShowDelegate(controller.ViewerController.SetSubtitleImageActive);

        Alignment alignment = (Alignment) PlayerPrefs.GetInt("AlignmentKey", -25);
        controller.ViewerController.SetSubtitleImageAlignment(alignment);
    }
}
