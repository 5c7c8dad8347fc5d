/*
 * Loads the story in Player.CurrentFile into the slideshow player. The viewer and the player are
 * reset, the story's image list is requested, and when its first image arrives the story text is
 * set up and a timed slideshow starts. The slideshow's timeline callback then drives which image
 * is shown, using a fixed 3 per image, and it also moves the progress bar.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/LoadStoryFile")]
public class LoadStoryFileAction : Quabevia.Action
{
    /// <summary>
    /// Shared by every call: holds the image index last shown, so UpdateStoryProgress redraws only
    /// when the list's scroll index moves.
    /// </summary>
    private static int _lastValidScrollIndex;

    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        HandleNextStoryFile(galleryController, (VRGallery.Story) Player.CurrentFile);
    }

    private static void HandleNextStoryFile(GalleryStateController controller, VRGallery.Story story)
    {
        // Clears the previous story's viewer, image list and playback before anything new is
        // loaded, and keeps menu buttons disabled until the first image is ready.
        controller.LoadingController.Show(false);
        controller.ViewerController.ResetViewer();
        controller.ViewerListController.DestroyList();
        controller.SlideshowMediaPlayer.Release();
        controller.MenuController.SetButtonsInteractable(false);

        // A null story loads no images; the story list's load delegate is re-enabled so a later
        // file load can update Player.CurrentFile again.
        if (story != null)
        {
            LoadStoryImageList(controller, story);
        }
        else
        {
            controller.StoryListController.EnableCurrentFileLoadDelegate();
        }
    }

    private static void PlayStory(GalleryStateController controller, TexturedFile file)
    {
        // Reset so the first timeline update compares against image 0.
        _lastValidScrollIndex = 0;

        controller.LoadingController.Hide(null);
        controller.BackUiController.SetAutoHideActive(true);
        controller.SlideshowMediaPlayer.Looping = false;
        controller.SlideshowMediaPlayer.SetEffectsActive(true);

        controller.SlideshowMediaPlayer.OnUpdateTimeline = (currentTime, duration, seek) =>
            UpdateStoryProgress(controller, currentTime, duration, seek);

        // The first texture change sets up the viewer and starts the UV animation, then replaces
        // this handler with UpdateOverlayTexture, so full setup runs only once per story.
        controller.SlideshowMediaPlayer.OnTargetTextureChanged = (texture, orientation) =>
        {
            Texture overlayTexture = controller.ViewerListController.GetCurrentTexture();

            controller.ViewerController.SetupStoryViewer(file, overlayTexture, texture);
            controller.ViewerController.StartUvAnimation(true);

            controller.SlideshowMediaPlayer.OnTargetTextureChanged =
                controller.ViewerController.UpdateOverlayTexture;
        };

        controller.SlideshowMediaPlayer.OnPause = () => controller.ViewerController.StopUvAnimation();

        // Setting Player.Completed lets other state logic see the story has ended.
        controller.SlideshowMediaPlayer.OnCompleted = () => Player.Completed = true;

        // Total duration is images times 3; for example 5 images give 15, and time 15 maps to
        // index 5 in UpdateStoryProgress.
        const int singleImageDuration = 3;
        int storyDuration = singleImageDuration * controller.ViewerListController.GetContentSize();

        // No path is given; the player is prepared with just a duration, and the images come from
        // the viewer list.
        controller.SlideshowMediaPlayer.Prepare(path: null, width: 0, height: 0, subtitle: null, mimeType: null, duration: storyDuration);

        controller.MenuController.ChangeVideoMenuPlayIcon(true);
    }

    private static void ShowFileInStoryPlayer(GalleryStateController controller, VRGallery.Story story, TexturedFile firstImageFile)
    {
        controller.ViewerController.SetupStoryText(story);
        controller.MenuController.SetButtonsInteractable(true);
        PlayStory(controller, firstImageFile);

        // The menu is shown only while the back UI is active and enabled.
        if (controller.BackUiController.isActiveAndEnabled)
        {
            controller.MenuController.Show();
        }

        // After the file is shown, reset the delegate
        controller.ViewerListController.SetCurrentLoadDelegate(null);
    }

    private static void LoadStoryImageList(GalleryStateController controller, VRGallery.Story story)
    {
        controller.MenuController.SetFileName(story.DisplayName);

        // Registered before SetContentList so the first loaded image triggers
        // ShowFileInStoryPlayer.
        controller.ViewerListController.SetCurrentLoadDelegate(file => 
            ShowFileInStoryPlayer(controller, story, (TexturedFile) file));

        IContentProvider storyListProvider = ProviderFactory.Get(ProviderType.StoryViewerList, story);

        controller.ViewerListController.SetContentList(storyListProvider);
    }

    private static void UpdateStoryProgress(GalleryStateController controller, double currentTime, double totalTime, bool seek)
    {
        // Maps time to an image index with the same 3 as singleImageDuration; for example time 7.4
        // floors to 7, and 7 / 3 gives index 2, the third image.
        int currentImage = Mathf.FloorToInt((float)currentTime) / 3;

        TexturedFile currentFile = (TexturedFile) controller.ViewerListController.ChangeFileToIndex(currentImage);

        // Redraw only on an index change; a null file means the image isn't loaded yet, so the
        // viewer is blanked, loading is shown and _lastValidScrollIndex is left unchanged, so the
        // check repeats on the next tick.
        if (controller.ViewerListController.ScrollIndex != _lastValidScrollIndex)
        {
            if (currentFile != null)
            {
                controller.LoadingController.Hide(false);
                Texture overlayTexture = controller.ViewerListController.GetCurrentTexture();
                // While seeking the image is set without starting its animation.
                controller.ViewerController.SetupStoryImage(currentFile, overlayTexture, startAnimation: !seek);
                _lastValidScrollIndex = currentImage;
            }
            else
            {
                controller.ViewerController.ResetViewer2D();
                controller.LoadingController.Show(false);
            }
        }

        // The progress bar is updated on every tick, whether or not the image changed.
        controller.MenuController.UpdateVideoProgress(currentTime, totalTime, seek);
    }
}
