/*
 * Casts the state controller to GalleryStateController and shows its minimap, passing null to
 * Show. The cast throws if any other controller type runs this action.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ShowMinimap")]
public class ShowMinimapAction : Action {

  public override void Act(StateController controller) {
    GalleryStateController gallerycontroller = (GalleryStateController)controller;
    ShowMinimap(gallerycontroller);
  }

  private static void ShowMinimap(GalleryStateController controller) {
    controller.MinimapController.Show(null);
  }
}
