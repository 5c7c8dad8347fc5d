/*
 * Leaves the subtitle list: it commits the selected subtitle and languages, restores the back
 * button, and after the list's hide finishes shows the menu and the more submenu again. The
 * controller is locked at the start and unlocked in that hide callback.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseSubtitle")]
public class CloseSubtitleAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        CloseSubtitleMenu(galleryController, () => OpenCurrentMenu(galleryController));
    }

    private static void CloseSubtitleMenu(GalleryStateController controller, UnityEngine.Events.UnityAction callback)
    {
        controller.Lock();

        // Reads the selection before DestroyList below, which removes the list the selection comes
        // from.
        SetupSubtitles(controller);

        controller.BackUiController.SetState(BackUi.State.Back, false);

        controller.SubtitleListController.Hide(callback);

        // Runs right after Hide is started, not from its callback; the menus reopen later when the
        // callback fires.
        controller.SubtitleListController.DestroyList();
    }

    private static void OpenCurrentMenu(GalleryStateController controller)
    {
        controller.MenuController.Show();
        controller.MoreSubMenuController.Show();

        controller.Unlock();
    }

    private static void SetupSubtitles(GalleryStateController controller)
    {
        var selectedSubtitle = controller.SubtitleListController.GetSelectedSubtitle();
        var selectedLanguages = controller.SubtitleListController.GetSelectedLanguages();

        // An empty language array is passed as null; for example zero selected languages sends
        // (subtitle, null).
        controller.SubtitleController.SetSubtitle(selectedSubtitle, selectedLanguages.Length == 0 ? null : selectedLanguages);
    }
}
