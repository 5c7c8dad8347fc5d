/*
 * Action run on each Act call during a swipe seek. It adds up touch movement since the swipe
 * began, turns the horizontal part into a time offset from the start time, and shows the progress
 * and labels on the menu.
 */
using System;
using Solutions.InputManager.Scripts;
using UnityEngine;
using Solutions.MediaPlayer;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Seek/SeekBySwipe/SeekBySwipe")]
public class SeekBySwipeAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        SeekingBySwipe(galleryStateController);
    }

    private static void SeekingBySwipe(GalleryStateController controller)
    {
        // On touch release it only clears the swipe flag, leaving the slider and labels as they
        // are.
        if (InputManager.TouchUp)
        {
            Seek.IsSeekingBySwipe = false;
            return;
        }

        // Adds the movement since the previous call; the start action seeds lastTouchPosition, so
        // the total is measured from the touch-down point.
        Seek.accumulatedTouch += InputManager.TouchPosition - Seek.lastTouchPosition;
        Seek.lastTouchPosition = InputManager.TouchPosition;

        float totalTime = (float)controller.VideoMediaPlayer.TotalTime;
        // The offset is accumulated x clamped to [-1, 1] times at most 60 seconds: a 300 s video
        // with x 0.5 gives +30 s; a 40 s video with x -2 gives -40 s.
        float seekTimeToAdd = Mathf.Min(totalTime, 60) * Mathf.Max(-1, Mathf.Min(1, Seek.accumulatedTouch.x));
        float seekTime = Seek.startTime + seekTimeToAdd;

        controller.MenuController.SetVideoSlider(seekTime / totalTime);

        TimeSpan seekOffset = TimeSpan.FromSeconds(Mathf.Abs(seekTimeToAdd));
        // The sign comes from the offset, and zero shows as minus; for example, 30 s gives
        // (+00:30).
        string seekTimeString = string.Format("({0}{1:D2}:{2:D2})", (seekTimeToAdd > 0 ? "+" : "-"), seekOffset.Minutes, seekOffset.Seconds);

        controller.SeekBySwipeController.SetCurrentTime(Utils.FormatTime(controller.VideoMediaPlayer.CurrentTime));
        controller.SeekBySwipeController.SetSeekTime(seekTimeString);
    }
}
