/*
 * Switches from the more submenu to the brightness control. With the controller locked, the back
 * button, menu and submenu hide. The submenu's hide callback then refreshes the brightness slider,
 * reopens the menu in brightness context and unlocks.
 */
using Solutions.SAnalytics;
using UnityEngine.Events;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/VideoBrightnessClick")]
public class VideoBrightnessClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        HideMenu(galleryStateController, () => OpenBrightnessMenu(galleryStateController));
    }

    private static void OpenBrightnessMenu(GalleryStateController controller)
    {
        // The slider is refreshed and the context set before the menu is shown, so it opens
        // already in brightness mode.
        controller.MenuController.RefreshBrightnessSlider();
        controller.MenuController.SetContext(MenuView.Context.VideoBrightness);
        controller.MenuController.Show();
        controller.Unlock();
    }

    private static void HideMenu(GalleryStateController controller, UnityAction callback)
    {
        controller.Lock();
        controller.BackUiController.Hide();
        controller.MenuController.Hide();
        controller.MoreSubMenuController.Hide(callback);
    }
}
