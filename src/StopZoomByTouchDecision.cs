/*
 * Ends a touch zoom as soon as the input manager reports that the touch has lifted.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/StopZoomByTouch")]
public class StopZoomByTouchDecision : Decision {

  public override bool Decide(StateController controller) {
    return InputManager.TouchUp;
  }
}
