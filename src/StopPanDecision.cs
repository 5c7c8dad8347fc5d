/*
 * Ends a pan on the frame the click button is released, provided it is not also reported as held.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/StopPan")]
public class StopPanDecision : Decision {

  public override bool Decide(StateController controller) {
    return InputManager.ClickButtonUp && !InputManager.ClickButton;
  }
}
