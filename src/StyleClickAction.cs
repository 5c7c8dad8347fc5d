/*
 * Switches the subtitle list to its Style context and turns on the scroll controller's
 * go-to-beginning option. The controller passed in must be a GalleryStateController.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Subtitle/StyleClick")]
public class StyleClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        OpenStyleMenu(galleryController);
    }

    private void OpenStyleMenu(GalleryStateController controller)
    {
        controller.SubtitleListController.SetContext(SubtitleListController.Context.Style);
        controller.SubtitleListController.ScrollController.EnableGoToBegin(true);
    }
}
