/*
 * Moves the 2D viewer to follow the minimap. The minimap position is negated, scaled by 30,
 * corrected for aspect ratio and turned by the file's saved rotation.
 */
using Quabevia;
using Solutions.ContentManaging.Models;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/UpdateViewerPosition")]
public class UpdateViewerPositionAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        UpdateViewerPosition(stateController);
    }

    private static void UpdateViewerPosition(GalleryStateController controller)
    {
        float aspectRatio = controller.MinimapController.GetAspectRatio();
        Vector3 newPosition = -controller.MinimapController.GetLocalPosition() * 30;

        // Wide images shrink the vertical offset and tall images the horizontal one. E.g. with
        // aspect 2 and minimap (0.1, 0.1), the offset is (-3, -3), which becomes (-3, -1.5).
        if (aspectRatio >= 1)
        {
            newPosition.y /= aspectRatio;
        }
        else
        {
            newPosition.x *= aspectRatio;
        }

        newPosition.z = 0;

        int rotation = PlayerPrefs.GetInt(Viewer.CurrentFile.Data + "_rotation", 0);
        // Turning the offset by the saved angle keeps it in line with an image that RotateAction
        // has rotated.
        newPosition = Quaternion.Euler(0, 0, rotation) * newPosition;

        controller.ViewerController.SetViewer2DPosition(newPosition);
    }
}
