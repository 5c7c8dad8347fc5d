/*
 * Flips the back UI between shown and hidden through its controller.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/BackUi/ToggleBackUi")]
public class ToggleBackUiAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController myController = (GalleryStateController)controller;
        ToggleBackUi(myController);
    }

    static void ToggleBackUi(GalleryStateController controller)
    {
        controller.BackUiController.Toggle();
    }
}
