/*
 * Returns the handheld slideshow-click flag and clears it, so a single call reports each click.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/HandHeld/SlideshowByHandHeld")]
public class SlideshowByHandHeldDecision : Decision
{
    
	public override bool Decide (StateController controller) {
        var value = HandHeld.SlideshowButtonClicked;
        HandHeld.SlideshowButtonClicked = false;
		return value;
	}
}
