/*
 * Closes the more-info screen and returns to home. The selected menu is cleared and the back
 * button and more-info view are hidden. Once the more-info view finishes hiding, a callback
 * restores the app-name title and fades the home view in.
 */
using Solutions.SAnalytics;
using UnityEngine.Events;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/CloseMoreInfo")]
public class CloseMoreInfoAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        HideMoreInfo(galleryStateController, () => StartHomeController(galleryStateController));
    }

    private static void HideMoreInfo(GalleryStateController controller, UnityAction action)
    {
        // Clearing the selection stops selection-based decisions such as TabClickDecision and
        // StorageGridClickDecision from matching after the return.
        Home.SelectedMenu = HomeMenu.None;

        controller.BackUiController.Hide();        
        controller.MoreInfoController.Hide(action);
    }

    private static void StartHomeController(GalleryStateController controller)
    {
        controller.ScreenTitleController.SetTitle(I18N.Get("app_name"), HomeMenu.None);
        controller.HomeController.View.FadeIn();
    }
}
