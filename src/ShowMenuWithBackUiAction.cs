/*
 * Shows the viewer menu and back button together and enables the smooth pointer, so the menu can
 * be pointed at.
 */
using Quabevia;
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/ShowMenuWithBackUi")]
public class ShowMenuWithBackUiAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        stateController.MenuController.Show();
        stateController.BackUiController.Show();

        SmoothPointer.PointerEnabled = true;
    }
}
