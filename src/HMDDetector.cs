/*
 * The input manager's mount handler and Unity's pause callback both drive one routine. Resuming
 * marks the headset mounted, rebuilds all lists, restarts the running-time clock and recenters the
 * view. Pausing marks it unmounted, stops playback and reports the seconds since the last resume.
 */
using Solutions.MediaPlayer.Video;
using Solutions.SAnalytics;
using UnityEngine;

public class HMDDetector : MonoBehaviour
{
    private float startTimeApplication;

    [SerializeField]
    private SlideshowMediaPlayer slideshowMediaPlayer;

    [SerializeField]
    private VideoMediaPlayer videoMediaPlayer;

    [SerializeField]
    private MenuController menuController;

    [SerializeField]
    private ViewerController viewerController;

    [SerializeField]
    private ReorientController reorientController;

    private void Start()
    {
        Solutions.InputManager.Scripts.InputManager.OnMountHMD = PauseApplication;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Unity passes true when pausing, so the value is inverted to match PauseApplication's
        // resume flag.
        PauseApplication(!pauseStatus);
    }

    private void PauseApplication(bool resume)
    {
        if (resume)
        {
            HMD.Mounted = true;

            ListViewController.RecreateAllLists();
            startTimeApplication = Time.time;
            reorientController.ReorientToCenter();
        }
        else
        {
            HMD.Mounted = false;
            PausePlayers();
            // Seconds since the last resume, truncated by the int cast: resuming at 100 and
            // pausing at 460.7 reports 360.
            SAnalytics.RegisterEvent(GalleryEvents.RunningTime.FromSeconds((int) (Time.time - startTimeApplication)));
        }
    }

    private void PauseSlideshowPlayer()
    {
        viewerController.StopUvAnimation();
        slideshowMediaPlayer.Pause();
    }

    private void PausePlayers()
    {
        Player.IsPlaying = false;
        videoMediaPlayer.Pause();
        // Only a playing slideshow is paused, and its UV animation stops with it.
        if (slideshowMediaPlayer.IsPlaying)
        {
            PauseSlideshowPlayer();
        }

        menuController.ChangePlayViewState(false);
        menuController.ChangeVideoMenuPlayIcon(false);
    }
}
