/*
 * Loads Player.CurrentFile into the video player. Act resets the player, reticle, viewer,
 * subtitles and menu and shows the loading indicator. It then prepares the file, or, when there is
 * no file, re-enables the list's load delegate. Preparation hooks callbacks onto the main media
 * player; when its target texture arrives, the file is shown, its view mode is chosen and the
 * reticle preview is set up. Errors show toasts, while fatal errors and completion raise
 * Player.Completed, which PlayerCompletedDecision reports.
 */
using System;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using Solutions.Platforms;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.Events;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Actions/LoadVideoFile")]
public class LoadVideoFileAction : Quabevia.Action
{
    override public void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        HandleNextVideoFile(galleryController, false);
    }

    private static void HandleNextVideoFile(GalleryStateController controller, bool showMenu)
    {
        // The list's load delegate stays off while a file loads; it is switched back on only in
        // the branch with no current file.
        controller.VideoListController.DisableCurrentFileLoadDelegate();
        controller.AngleViewerController.SelectFrontButton();
        controller.VideoMediaPlayer.Release();
        controller.ReticleMediaPlayer.Release();
        controller.VideoReticleController.SetPrepared(false);
        controller.VideoReticleController.SetEnabled(false);
        controller.CameraController.Reset();
        controller.LoadingController.Show();
        controller.ViewerController.ResetViewer();
        controller.SubtitleController.SetActive(false);
        // Menu buttons stay disabled until the texture arrives and ShowFileInVideoPlayer
        // re-enables them.
        controller.MenuController.SetButtonsInteractable(false);
        controller.MenuController.ResetVideoProgress();

        if (Player.CurrentFile != null)
        {
            // The cast throws if the current file is not a Video.
            PrepareVideoPlayer(controller, (Video) Player.CurrentFile, showMenu);
        }
        else
        {
            controller.VideoListController.EnableCurrentFileLoadDelegate();
        }
    }

    private static void PrepareVideoPlayer(GalleryStateController controller, Video file, bool showMenu)
    {
        // A corrupted file is never prepared: an error toast is shown and Player.Completed is
        // raised, so PlayerCompletedDecision returns true.
        if (file.IsCorrupted)
        {
            controller.ToastController.Show("error_msg_fail_to_play_body");
            Player.Completed = true;
            return;
        }


        // Plain errors only show a toast; fatal errors and completion both just set
        // Player.Completed.
        controller.VideoMediaPlayer.OnError = (string error) =>
        {
            controller.ToastController.Show(error);
        };

        controller.VideoMediaPlayer.OnFatalError = () =>
        {
            Player.Completed = true;
        };

        controller.VideoMediaPlayer.OnCompleted = () =>
        {
            Player.Completed = true;
        };

        // Runs when the player's output texture is ready or changes. Without a mounted HMD the
        // video is paused first. The file is then shown and the reticle is set up, and the player
        // is paused again if Player.IsPlaying is false.
        controller.VideoMediaPlayer.OnTargetTextureChanged = (Texture texture, int orientation) =>
        {
            if (!HMD.Mounted)
            {
                controller.VideoMediaPlayer.Pause();
            }

            ShowFileInVideoPlayer(controller, file, texture, orientation, showMenu);
            SetupReticlePlayer(controller, file, texture);

            if (!Player.IsPlaying)
            {
                PauseVideoPlayer(controller);
            }
        };

        // The video transform is captured once. Each sensor update sends the camera-to-video angle
        // difference per axis, wrapped by Mathf.DeltaAngle to the range -180 to 180 and truncated
        // to int. Example: a camera y of 350 and a video y of 10 give 20.
        Transform videoTransform = controller.VideoMediaPlayer.transform;
        controller.VideoMediaPlayer.OnUpdateSensor = () =>
        {
            Vector3 cameraAngles = controller.CameraController.mainCameraTransform.eulerAngles;
            Vector3 videoAngles = videoTransform.eulerAngles;

            controller.VideoMediaPlayer.UpdateSensor(
                (int)Mathf.DeltaAngle(cameraAngles.x, videoAngles.x),
                (int)Mathf.DeltaAngle(cameraAngles.y, videoAngles.y),
                (int)Mathf.DeltaAngle(cameraAngles.z, videoAngles.z)
            );
        };
        // An audio change pauses playback and switches the menu to its paused state.
        controller.VideoMediaPlayer.OnAudioChange = () => PauseVideoPlayer(controller);
        controller.VideoMediaPlayer.OnUpdateTimeline = controller.MenuController.UpdateVideoProgress;
        controller.VideoMediaPlayer.OnBufferUpdate = (double time, double buffertime) =>
        {
            VerifyBufferUpdated(time, buffertime, controller);
            controller.MenuController.UpdateVideoBufferProgress(time, buffertime);
        };

        controller.VideoMediaPlayer.OnTextureUpdate = controller.ViewerController.UpdateAngleView;
        // For GooglePhotosVideoList, a fixed suffix is added to the file's URL before preparing.
        string url = file.Data;

        if (controller.VideoListController.GetProviderType() == ProviderType.GooglePhotosVideoList)
        {
            url += "=dv";
        }
        // The player is prepared with the file's width, height and MIME type; OnPause, assigned
        // after this call, only switches the menu's play icon off.
        controller.VideoMediaPlayer.Prepare(url, file.Width, file.Height, null, file.MimeType);
        controller.VideoMediaPlayer.OnPause = () => controller.MenuController.ChangeVideoMenuPlayIcon(false);
    }

    /// <summary>
    /// Ends a pending seek once enough of the video is buffered. Example: 30 buffered out of a
    /// total of 120 gives a progress of 0.25.
    /// </summary>
    private static void VerifyBufferUpdated(double totalTime, double bufferTime, GalleryStateController controller)
    {
        // When the total is zero, the ratio is infinity, or NaN if nothing is buffered; of these,
        // only infinity can end a seek.
        float bufferProgress = (float)(bufferTime / totalTime);
        // After a seek, the loading indicator is shown only for Facebook and Youtube, the
        // providers that stream over the network.
        if (Seek.HasSeek && !controller.LoadingController.isActiveAndEnabled && !GetProviderWithoutNetwork(controller))
        {
            // The indicator is shown only if it is not already active, so repeated buffer updates
            // during one seek do not show it again.
            controller.LoadingController.Show();
        }

        // The seek ends once the buffer progress reaches the seek time, each rounded to 2
        // decimals; for example, 0.26 reaches 0.25, and 0.24 does not.
        if (Seek.HasSeek && Math.Round(bufferProgress, 2) >= Math.Round(Seek.seekTime, 2))
        {
            // Clearing HasSeek makes later buffer updates skip both checks until the next seek.
            Seek.HasSeek = false;
            controller.LoadingController.Hide();
        }
    }

    /// <summary>
    /// Holds the reticle preview time in the same unit as TotalTime. It is static, so every
    /// instance shares it and it carries over between files.
    /// </summary>
    private static double _reticlePosition;

    /// <summary>
    /// The reticle preview is enabled only on platforms that support it, for files within 1920 by
    /// 1080 in either orientation, and for providers other than Facebook and GooglePhotosVideoList;
    /// otherwise it is disabled.
    /// </summary>
    private static void SetupReticlePlayer(GalleryStateController controller, Video file, Texture mainTexture)
    {
        if (!PlatformService.SupportReticle() || 
            !CheckReticlePlayerAvailable(file.Width, file.Height) ||
            !GetProviderWithoutNetwork(controller))
        {
            controller.VideoReticleController.SetEnabled(false);
            return;
        }
        
        controller.VideoReticleController.SetEnabled(true);
        // The reported position is a fraction of the video. Example: 0.5 of a TotalTime of 200
        // stores 100 and seeks the reticle player there.
        controller.VideoReticleController.SetPositionChangedDelegate((position) =>
        {
            _reticlePosition = position * controller.VideoMediaPlayer.TotalTime;
            controller.ReticleMediaPlayer.SeekTo(_reticlePosition);
        });
        // Hovering in prepares a second player for the preview, and hovering out releases it and
        // marks the reticle unprepared.
        controller.VideoReticleController.SetHoverIn(() =>
        {
            PrepareReticlePlayer(controller, file, mainTexture.width, mainTexture.height);
        });
        controller.VideoReticleController.SetHoverOut(() =>
        {
            controller.ReticleMediaPlayer.Release();
            controller.VideoReticleController.SetPrepared(false);
        });
    }

    /// <summary>
    /// Landscape or square sizes must fit 1920 by 1080, and portrait sizes 1080 by 1920. For
    /// example, 1280x720 passes, while 3840x2160 and 1080x2400 fail.
    /// </summary>
    private static bool CheckReticlePlayerAvailable(int width, int height)
    {
        return width >= height && width <= 1920 && height <= 1080 || 
               width < height && width <= 1080 && height <= 1920;
    }

    private static void PrepareReticlePlayer(GalleryStateController controller, Video file, int width, int height)
    {
        // The preview takes its aspect ratio from the main video texture's size, passed in here,
        // together with the orientation the reticle player reports.
        controller.ReticleMediaPlayer.OnTargetTextureChanged = (tex, orient) =>
        {
            controller.VideoReticleController.SetReticleTexture(tex);
            controller.VideoReticleController.SetAspectRatio(width, height, orient);
        };
        // Once prepared, the reticle player seeks to the stored position again, because the
        // position delegate may have updated it during preparation.
        controller.ReticleMediaPlayer.OnPrepared = () =>
        {
            controller.VideoReticleController.SetPrepared(true);
            controller.ReticleMediaPlayer.SeekTo(_reticlePosition);
        };
        // The preview is prepared from the file's own URL with zero size, starting at the stored
        // position.
        controller.ReticleMediaPlayer.Prepare(file.Data, 0, 0, null, null, 0, _reticlePosition);
    }

    /// <summary>
    /// Pausing also resets the menu state and Player.IsPlaying, so later texture changes keep the
    /// video paused.
    /// </summary>
    private static void PauseVideoPlayer(GalleryStateController controller)
    {
        controller.VideoMediaPlayer.Pause();
        controller.MenuController.ChangePlayViewState(false);
        controller.MenuController.ChangeVideoMenuPlayIcon(false);
        Player.IsPlaying = false;
    }

    /// <summary>
    /// Called from the texture callback: it hides loading, re-enables the menu buttons that
    /// HandleNextVideoFile disabled and turns subtitles back on.
    /// </summary>
    private static void ShowFileInVideoPlayer(GalleryStateController controller, Video file, Texture videoTexture,
        int orientation, bool showMenu)
    {
        controller.LoadingController.Hide();
        controller.ViewerController.ResetViewer();
        controller.SubtitleController.Reset();
        controller.MenuController.ChangeVideoMenuPlayIcon(true);
        controller.MenuController.SetButtonsInteractable(true);
        controller.SubtitleController.SetActive(true);
        SetupFileInVideoPlayer(controller, file, videoTexture, orientation);

        if(showMenu)
        {
            controller.BackUiController.SetState(BackUi.State.Back, false);
            controller.MenuController.Show();
        }

        // When the menu is not showing, 3D is allowed and the back UI hides, turning the smooth
        // pointer off when the hide completes.
        if (!controller.MenuController.isActiveAndEnabled)
        {
            controller.CameraController.Set3DAvailable(true);
            controller.BackUiController.Hide(() => SmoothPointer.PointerEnabled = false);
        }
    }

    private static void SetupFileInVideoPlayer(GalleryStateController controller, Video file, Texture videoTexture,
        int orientation)
    {
        controller.ViewerController.SetCurrentFile(file);
        controller.ViewerController.UpdateTexture(videoTexture, orientation);

        if (!Player.IsPlaying)
        {
            PauseVideoPlayer(controller);
        }

        // A saved preference wins when one exists, with a saved Panorama replaced by Normal2D;
        // otherwise the mode is inferred from the file name.
        ViewMode? mode = GetSavedViewMode(file);

        if (mode.HasValue)
        {
            mode = (mode == ViewMode.Panorama && mode.HasValue) ? ViewMode.Normal2D : mode;
        }
        else
        {
            mode = GetVideoModeByFileName(file);
        }
        
        SetVideoViewMode(controller, mode.Value);
        controller.MenuController.SetFileName(file.DisplayName);
        controller.MenuController.UpdateVideoProgress(controller.VideoMediaPlayer.CurrentTime,
            controller.VideoMediaPlayer.TotalTime, false);
        controller.MenuController.UpdateVideoBufferProgress(controller.VideoMediaPlayer.TotalTime,
            controller.VideoMediaPlayer.BufferTime);
        controller.ViewerController.SetInitialAspectRatio();
        controller.DeepLinkRobot.OnListLoaded();
    }

    /// <summary>
    /// Reads the int stored under the file URL plus "_viewmode". A missing key yields -1, and any
    /// value not defined in ViewMode gives null.
    /// </summary>
    private static ViewMode? GetSavedViewMode(Video file)
    {
        int bundleViewMode = PlayerPrefs.GetInt(file.Data + "_viewmode", -1);

        if (!Enum.IsDefined(typeof(ViewMode), bundleViewMode))
        {
            return null;
        }

        return (ViewMode) bundleViewMode;
    }

    /// <summary>
    /// The extension is cut at the last dot and the name is upper-cased before suffix checks.
    /// Is360, or an ending of _360, _360_TB, _360_SBS or _360_LR, selects the 360 modes; _TB,
    /// _SBS/_LR or neither then picks top-bottom, side-by-side or normal. Example:
    /// "trip_360_tb.mp4" becomes TRIP_360_TB, giving TopBottom360, and "clip_LR.mov" gives
    /// SideBySide3D.
    /// </summary>
    private static ViewMode GetVideoModeByFileName(Content content)
    {
        var file = content as Video;
        ViewMode viewMode;
        int lastDot = content.DisplayName.LastIndexOf('.');
        string name = content.DisplayName.Substring(0, lastDot >= 0 ? lastDot : content.DisplayName.Length);
        
        name = name.ToUpper();
        if (file.Is360 || name.EndsWith("_360") || name.EndsWith("_360_TB") || name.EndsWith("_360_SBS") || name.EndsWith("_360_LR"))
        {
            if (name.EndsWith("_TB"))
            {
                viewMode = ViewMode.TopBottom360;
            }
            else if (name.EndsWith("_SBS") || name.EndsWith("_LR"))
            {
                viewMode = ViewMode.SideBySide360;
            }
            else
            {
                viewMode = ViewMode.Normal360; 
            }
        }
        else
        {
            if (name.EndsWith("_TB"))
            {
                viewMode = ViewMode.TopBottom3D;
            }
            else if (name.EndsWith("_SBS") || name.EndsWith("_LR"))
            {
                viewMode = ViewMode.SideBySide3D;
            }
            else
            {
                viewMode = ViewMode.Normal2D;
            }
        }

        return viewMode;
    }

    /// <summary>
    /// Applies one view mode to the camera, viewer, view-mode panel, More submenu and menu, resets
    /// the angle view to its front button and logs the mode.
    /// </summary>
    private static void SetVideoViewMode(GalleryStateController controller, ViewMode viewMode)
    {
        controller.CameraController.SetupViewMode(viewMode);
        controller.ViewerController.SetupViewMode(viewMode);
        controller.ViewModeController.SetupViewMode(viewMode);
        controller.MoreSubMenuController.SetupViewMode(viewMode);
        controller.MoreSubMenuController.SetSubtitleInteractable(GetProviderWithoutNetwork(controller));
        controller.MenuController.SetupVideoMenu(Viewer.CurrentFile, viewMode);
        controller.AngleViewerController.SelectFrontButton();

        Solutions.SAnalytics.SAnalytics.RegisterEvent(GalleryEvents.VideoViewMode.ByViewMode(viewMode));
    }

    /// <summary>
    /// Returns false for Facebook and GooglePhotosVideoList and true for every other provider. The
    /// result gates the reticle preview, the subtitle option and the loading indicator after a
    /// seek.
    /// </summary>
    private static bool GetProviderWithoutNetwork(GalleryStateController controller)
    {
        switch (controller.VideoListController.GetProviderType())
        {
            case ProviderType.Facebook:
            case ProviderType.GooglePhotosVideoList:
                return false;
            default:
                return true;
        }
    }
}
