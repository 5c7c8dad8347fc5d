/*
 * Applies the chosen view mode. It sets up the camera, viewer, menu, view-mode panel and angle
 * buttons for that mode, and resets the image rotation. It also logs an analytics event and saves
 * the mode per file under the file's Data plus "_viewmode".
 */
using Quabevia;
using Solutions.SAnalytics;
using Solutions.ContentManaging.Models;
using Models.Content.File.TexturedFile.Media.Image;
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ViewModeClick")]
public class ViewModeClickAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;
        ChooseViewMode(stateController);
    }

    private static void ChooseViewMode(GalleryStateController controller)
    {
        SetViewerViewMode(controller, Viewer.CurrentViewMode);
        // Saves Viewer.CurrentViewMode as chosen, not the SurroundShot substitution made during
        // setup.
        PlayerPrefs.SetInt(Viewer.CurrentFile.Data + "_viewmode", (int) Viewer.CurrentViewMode);
        PlayerPrefs.Save();
    }

    private static void SetViewerViewMode(GalleryStateController controller, ViewMode viewMode)
    {
        TexturedFile currentFile = Viewer.CurrentFile;
        // A 360 request on a SurroundImage is shown as SurroundShot; every other mode and file
        // type passes through unchanged.
        if (viewMode == ViewMode.Normal360 && currentFile is SurroundImage)
        {
            viewMode = ViewMode.SurroundShot;
        }

        controller.CameraController.SetupViewMode(viewMode);
        Texture currentTexture = controller.ViewerListController.GetCurrentTexture();
        controller.ViewerController.SetupViewer(currentFile, currentTexture, viewMode);

        controller.ViewerController.ResetViewerPosition();

        controller.MenuController.SetupViewerMenu(currentFile, viewMode, controller.ViewerListController.GetContentSize());
        controller.ViewModeController.SetupViewMode(viewMode);
        controller.AngleViewerController.SelectFrontButton();
        
        // A mode change sets the saved per-file rotation to 0 and straightens the image.
        // RotateAction and UpdateViewerPositionAction then start again from zero degrees.
        ResetImageRotation(controller);
        
        SAnalytics.RegisterEvent(GalleryEvents.ImageViewMode.ByViewMode(viewMode));
    }
    
    private static void ResetImageRotation(GalleryStateController controller)
    {
        PlayerPrefs.SetInt(Viewer.CurrentFile.Data + "_rotation", 0);
        controller.ViewerController.SetImageRotationToNormal();
    }
}
