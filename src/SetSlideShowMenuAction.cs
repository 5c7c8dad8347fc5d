/*
 * Switches the viewer menu into its slideshow context.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/SlideShow/SetSlideShowMenu")]
public class SetSlideShowMenuAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        galleryController.MenuController.SetContext(MenuView.Context.Slideshow);
    }
}
