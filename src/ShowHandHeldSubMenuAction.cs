/*
 * Refreshes the brightness and volume sliders, opens the handheld sub-menu, and turns swipe input
 * off by nulling OnSwipe. CloseHandHeldSubMenuAction restores the handler.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;


[CreateAssetMenu(menuName = "PluggableAI/Actions/ShowHandHeldSubMenu")]
public class ShowHandHeldSubMenuAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController)controller;
        ShowSubMenu(contr);
    }

    private static void ShowSubMenu(GalleryStateController controller)
    {
        controller.HandheldMenuController.RefreshBrightnessSlider();
        controller.HandheldMenuController.RefreshVolumeSlider();
        controller.HandheldMenuController.OpenSubMenu();
        InputManager.OnSwipe = null;
    }
}
