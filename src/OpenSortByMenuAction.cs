/*
 * Opens the sort-by menu, puts the back UI in its Back state and records a sort-by-open analytics
 * event each time it runs.
 */
using Quabevia;
using Solutions.SAnalytics;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/OpenSortByMenu")]
public class OpenSortByMenuAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        OpenSortByMenu(galleryStateController);
    }

    private static void OpenSortByMenu(GalleryStateController controller)
    {
        controller.SortByController.Show();
        controller.BackUiController.SetState(BackUi.State.Back);

        SAnalytics.RegisterEvent(GalleryEvents.SortByOpen.CachedEvent);
    }
}
