/*
 * Opens the more-info screen. The home view hides first, and its hide callback shows the more-info
 * view, sets its title, shows a back button in its home state and records a help-menu analytics
 * event.
 */
using Solutions.SAnalytics;
using UnityEngine.Events;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[CreateAssetMenu(menuName = "PluggableAI/Actions/MoreInfoClick")]
public class MoreInfoClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        HideHomeController(galleryStateController, () => StartMoreInfoController(galleryStateController));
    }

    private static void HideHomeController(GalleryStateController controller, UnityAction action)
    {
        controller.HomeController.Hide(action);
    }

    private static void StartMoreInfoController(GalleryStateController controller)
    {
        controller.MoreInfoController.Show();
        controller.ScreenTitleController.SetTitle(I18N.Get("menu_more_info"), HomeMenu.None);
        // The back button is set to the home state before it is shown, the same way the tab
        // screens configure it.
        controller.BackUiController.SetState(BackUi.State.Home, false);
        controller.BackUiController.Show();

        SAnalytics.RegisterEvent(GalleryEvents.HelpMenuUsage.CachedEvent);
    }
}
