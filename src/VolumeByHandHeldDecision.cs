/*
 * Returns the handheld volume-click flag and clears it, so a single call reports each click.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/HandHeld/VolumeByHandHeld")]
public class VolumeByHandHeldDecision : Decision
{
    
	public override bool Decide (StateController controller)
    {
        var value = HandHeld.VolumeButtonClicked;
        HandHeld.VolumeButtonClicked = false;
		return value;
	}
}
