/*
 * Runs a slideshow on a looping media player whose timeline spans SlideTime seconds per item in
 * the viewer list. Each timeline update turns the current time into an item index. When that index
 * differs from the list's scroll index, the viewer switches to that file.
 */
using Quabevia;
using Solutions.ContentManaging.Models;
using Solutions.SAnalytics;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/StartSlideshow")]
public class StartSlideshowAction : Action
{
    /// <summary>
    /// Seconds each item is shown. It is also the divisor that maps timeline seconds back to an
    /// item index.
    /// </summary>
    private const int SlideTime = 3;

    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        StartSlideshow(stateController);
    }

    private static void StartSlideshow(GalleryStateController controller)
    {
        SAnalytics.RegisterEvent(GalleryEvents.SlideshowUsage.CachedEvent);

        controller.MenuController.SetupSlideshowMenu();
        controller.CameraController.Set3DAvailable(true);
        controller.SlideshowMediaPlayer.gameObject.SetActive(true);
        controller.SlideshowMediaPlayer.SetEffectsActive(false);
        controller.SlideshowMediaPlayer.Looping = true;

        Player.IsPlaying = true;

        controller.SlideshowMediaPlayer.OnUpdateTimeline = (currentTime, duration, seek) =>
            UpdateSlideshowProgress(controller, currentTime, duration, seek);

        // E.g. 10 items give a 30-second timeline, and a scroll index of 4 seeks to 12 seconds, so
        // playback starts on the item already shown.
        int slideshowDuration = SlideTime * controller.ViewerListController.GetContentSize();

        controller.SlideshowMediaPlayer.Prepare(null, 0, 0, null, null, slideshowDuration);
        controller.SlideshowMediaPlayer.SeekTo(controller.ViewerListController.ScrollIndex * SlideTime);
    }

    private static void UpdateSlideshowProgress(GalleryStateController controller,
        double currentTime, double totalTime, bool seek)
    {
        // Flooring and then dividing as integers picks the item, e.g. 7.8 seconds floors to 7, and
        // 7 / 3 = 2, so item 2 is shown.
        int fileIndex = Mathf.FloorToInt((float) currentTime) / SlideTime;
        bool shouldUpdate = controller.ViewerListController.ScrollIndex != fileIndex;
        if (shouldUpdate)
        {
            Viewer.CurrentFileUpdated = true;
            Viewer.CurrentFile = (TexturedFile) controller.ViewerListController.ChangeFileToIndex(fileIndex);
        }
    }
}
