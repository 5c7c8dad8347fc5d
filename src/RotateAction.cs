/*
 * Rotates the current image and minimap by 90 degrees. It keeps a running angle per file under the
 * file's Data plus "_rotation".
 */
using Quabevia;
using Solutions.ContentManaging.Models;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/Rotate")]
public class RotateAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        stateController.ViewerController.RotateImage(90);
        stateController.MinimapController.Rotate(90);

        int rotation = PlayerPrefs.GetInt(Viewer.CurrentFile.Data + "_rotation", 0);
        rotation += 90;
        // The stored angle wraps at 360, e.g. 270 + 90 = 360 is stored as 0.
        if (rotation >= 360)
        {
            rotation = 0;
        }

        PlayerPrefs.SetInt(Viewer.CurrentFile.Data + "_rotation", rotation);
    }
}
