/*
 * Hides the more submenu when a state runs this action, casting the generic controller to
 * GalleryStateController; no callback follows the hide.
 */
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/CloseMoreMenu")]
public class CloseMoreMenuAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryController = (GalleryStateController) controller;
        galleryController.MoreSubMenuController.Hide(true, null);
    }
}
