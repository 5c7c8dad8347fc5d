/*
 * Returns the handheld brightness-click flag and clears it, so one call alone reports each click.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/HandHeld/BrightnessByHandHeld")]
public class BrightnessByHandHeldDecision : Decision {
    
	public override bool Decide (StateController controller) {
        var value = HandHeld.BrightnessButtonClicked;
        HandHeld.BrightnessButtonClicked = false;
		return value;
	}
}
