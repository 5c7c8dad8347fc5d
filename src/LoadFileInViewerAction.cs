/*
 * Shows Viewer.CurrentFile each time the state machine runs this action. The first run after the
 * viewer opens also drops the side list, installs the swipe handler that steps through the viewer
 * list, and may flag the intro. Later runs reset the viewer, then show the new file, or show the
 * loading state when the file is null. To show a file, the action picks its view mode from a
 * per-file PlayerPrefs entry or from its media subtype, applies a saved rotation, and starts the
 * GIF player for GIFs.
 */
using System;
using Models.Content.File.TexturedFile.Media.Image;
using Quabevia;
using Solutions.ContentManaging.Models;
using Solutions.MediaPlayer;
using Solutions.SAnalytics;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.Events;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/Viewer/LoadFileInViewer")]
public class LoadFileInViewerAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;

        // FirstFile is cleared after either branch, so only the first run after it is set takes
        // the first-time path.
        if (Viewer.FirstFile)
        {
            // The first-time path passes CurrentFile straight on, and ShowFileInViewer reads
            // file.IsCorrupted, so this path needs a non-null file.
            ShowFileInViewerFirstTime(Viewer.CurrentFile, galleryStateController);
        }
        else
        {
            HandleNextViewerFile(Viewer.CurrentFile, galleryStateController);
        }

        Viewer.FirstFile = false;
    }

    private static void HandleNextViewerFile(TexturedFile file, GalleryStateController controller)
    {
        // Clears the position, GIF playback, angle selection, camera and material left by the
        // previous file before the next one is shown or awaited.
        controller.ViewerController.SetViewer2DPosition(Vector3.zero);
        controller.GifPlayer.Release();
        controller.GifPlayer.SetActive(false);
        controller.AngleViewerController.SelectFrontButton();
        controller.CameraController.Reset();
        controller.ViewerController.ResetViewerMaterial();

        if (file != null)
        {
            ShowFileInViewer(file, controller);
        }
        else
        {
            // A null file shows the loading state instead of content.
            ShowViewerLoading(controller);
        }
    }

    private static void ShowViewerLoading(GalleryStateController controller)
    {
        Viewer.CurrentFile = null;
        controller.LoadingController.Show();
        controller.ViewerController.ResetViewer();
            
        // The menu stays visible while the slideshow is playing.
        if (!controller.SlideshowMediaPlayer.IsPlaying)
        {
            controller.MenuController.Hide();
        }
    }
    
    /// <summary>
    /// Sets CurrentFileUpdated, which LoadFileInViewerDecision reads and clears. The file is stored
    /// even when ChangeFile returns null, and a null file later takes the loading path.
    /// </summary>
    private static void UpdateViewerFile(Content file)
    {
        Viewer.CurrentFileUpdated = true;
        Viewer.CurrentFile = (TexturedFile) file;
    }

    private static void ShowFileInViewerFirstTime(TexturedFile file, GalleryStateController controller)
    {
        controller.SideListController.DestroyList();
        controller.BackUiController.Show();
        
        // While Reorient is running, swipes do not change the file, but they still restart the
        // handheld menu's auto-hide and hide the minimap.
        InputEvents.OnSwipeEvent = (isRight) =>
        {
            if (!Reorient.Executing)
                UpdateViewerFile(controller.ViewerListController.ChangeFile(isRight));
                
            controller.HandheldMenuController.StartAutoHide();
            controller.MinimapController.Hide(false);
        };
        
        // The same handler is stored on InputEvents and given to the input manager, replacing any
        // earlier swipe handler.
        Solutions.InputManager.Scripts.InputManager.OnSwipe = InputEvents.OnSwipeEvent;
        ShowFileInViewer(file, controller);
        
        // Example: with no saved ViewerIntro key, the default 1 converts to true, so the intro is
        // flagged; a saved 0 skips it.
        if (Convert.ToBoolean(PlayerPrefs.GetInt("ViewerIntro", 1)))
        {
            Viewer.ShowViewerIntro = true;
        }
        
        controller.DeepLinkRobot.OnListLoaded(); 
    }
    
    private static void ShowFileInViewer(TexturedFile file, GalleryStateController controller)
    {
        controller.LoadingController.Hide();
        controller.BackUiController.SetAutoHideActive(true);

        if (!file.IsCorrupted)
        {
            SetupFileInViewer(file, controller);

            // Later GIF frames reach the viewer through the texture callback set in PlayGif.
            if (file is Gif)
                PlayGif(file, controller);

            // The menu appears only when the back UI is visible and no reorientation is running.
            // Resetting AutoHide's counter gives the menu a full timeout before it hides.
            if (controller.BackUiController.isActiveAndVisible && !Reorient.Executing)
            {
                controller.MenuController.Show();
                AutoHide.ResetAutoHideTime();
                SmoothPointer.PointerEnabled = true;
            }
            else
            {
                controller.CameraController.Set3DAvailable(true);   
            }
        }
        else
        {
            controller.ViewerController.ResetViewer();
            controller.ViewerController.ShowCorruptedIcon(file);

            // While the player is playing, the corrupted-file menu context is not applied and the
            // menu is not hidden.
            if (!Player.IsPlaying)
            {
                controller.MenuController.SetContext(MenuView.Context.CorruptedFile);   
                controller.MenuController.Hide();
            }
        }

        // Set on both paths, whether the file is corrupted or not.
        HorizontalList.ViewerFileLoaded = true;
    }

    private static void SetupFileInViewer(TexturedFile file, GalleryStateController controller)
    {
        // A valid saved mode wins, and the subtype decides only when none is stored.
        var viewMode = GetSavedViewMode(file) 
            ?? GetViewModeByFileSubType(file);
        
        SetViewerViewMode(file, viewMode, controller);
        SetViewerRotation(controller);
    }
    
    private static void SetViewerRotation(GalleryStateController controller)
    {
        controller.ViewerController.SetImageRotationToNormal();
        // The rotation is stored under the file's Data plus "_rotation" and defaults to 0. It is
        // read from Viewer.CurrentFile rather than from the file passed to SetupFileInViewer.
        var rotation = PlayerPrefs.GetInt(Viewer.CurrentFile.Data + "_rotation", 0);
        controller.ViewerController.RotateImage(rotation);
        SetMinimapRotation(controller, rotation);   
    }

    private static void SetMinimapRotation(GalleryStateController controller, int rotation)
    {
        controller.MinimapController.SetMinimapSize();
        controller.MinimapController.Rotate(rotation);        
    }

    /// <summary>
    /// Order matters: 360 media return Normal360 even when they are also a SurroundImage or
    /// PanoramaImage. The cast throws if the file is not Media.
    /// </summary>
    private static ViewMode GetViewModeByFileSubType(Content file)
    {
        var media = (Media) file;

        if (media.Is360)
            return ViewMode.Normal360;

        if (media is SurroundImage)
            return ViewMode.SurroundShot;

        if (media is PanoramaImage)
            return ViewMode.Panorama;

        return ViewMode.Normal2D;
    }

    private static void SetViewerViewMode(TexturedFile file, ViewMode viewMode, GalleryStateController controller)
    {
        Viewer.CurrentViewMode = viewMode;
        controller.CameraController.SetupViewMode(viewMode);
        var texture = controller.ViewerListController.GetCurrentTexture();
        controller.ViewerController.SetupViewer(file, texture, viewMode);

        // While the slideshow player is active, the viewer menu is not set up again.
        if (!controller.SlideshowMediaPlayer.isActiveAndEnabled)
        {
            controller.MenuController.SetupViewerMenu(file, viewMode, controller.ViewerListController.GetContentSize());    
        }
        
        controller.ViewModeController.SetupViewMode(viewMode);
        controller.AngleViewerController.SelectFrontButton();
        SAnalytics.RegisterEvent(GalleryEvents.ImageViewMode.ByViewMode(viewMode));
    } 

    private static ViewMode? GetSavedViewMode(TexturedFile file)
    {
        var viewMode = PlayerPrefs.GetInt(file.Data + "_viewmode", -1);

        // Any stored number that is not a defined ViewMode member returns null, which leaves the
        // choice to the file's subtype.
        if (!Enum.IsDefined(typeof(ViewMode), viewMode))
            return null;

        var fileViewMode = (ViewMode)viewMode;
        
        // A saved Normal360 opens surround images as SurroundShot instead.
        if (fileViewMode == ViewMode.Normal360 && file is SurroundImage)
        {
            fileViewMode = ViewMode.SurroundShot;
        }
        
        return fileViewMode;
    }

    private static void PlayGif(TexturedFile file, GalleryStateController controller)
    {
        // Each new GIF frame sets the viewer up in Normal2D, whatever mode SetupFileInViewer
        // chose.
        controller.GifPlayer.OnTargetTextureChanged = (texture, orientation) =>
        {
            controller.ViewerController.UpdateTexture(texture, orientation);
            controller.ViewerController.SetupViewer(file, texture, ViewMode.Normal2D);
        };
        
        controller.GifPlayer.SetActive(true);
        controller.GifPlayer.Prepare(file.Data, file.Width, file.Height);
    }
}
