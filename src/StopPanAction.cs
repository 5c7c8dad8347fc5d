/*
 * Ends panning: it locks the gallery controller, hides the minimap, shows the menu and back UI,
 * and sets the cursor to idle. The controller stays locked until the back UI invokes the callback.
 */
using Quabevia;
using UnityEngine;
using UnityEngine.Events;
using Solutions.InputManager.Scripts;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StopPan")]
public class StopPanAction : Action {

  public override void Act(StateController controller) {
    GalleryStateController gallerycontroller = (GalleryStateController)controller;
    UnityAction backUiShowCallback = () => {
      SetSwipe(gallerycontroller);
    };
    StopPan(gallerycontroller, backUiShowCallback);
  }

  private static void StopPan(GalleryStateController controller, UnityAction callback) {
    controller.Lock();
    controller.MinimapController.Hide(null);
    controller.MenuController.Show();
    controller.BackUiController.Show(callback);
    CursorController.SetState(CursorController.State.Idle);
  }

  private static void SetSwipe(GalleryStateController controller) {
    // The callback unlocks the controller and restores the default swipe handler.
    controller.Unlock();
    InputManager.OnSwipe = InputEvents.OnSwipeEvent;
  }
}
