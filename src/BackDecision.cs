/*
 * True only for a flagged press less than 0.75 s old (press at 10.0, check at 10.5 gives true).
 * The flag is cleared on every check.
 */
using UnityEngine;
using Quabevia;

[CreateAssetMenu (menuName = "PluggableAI/Decisions/Back")]
public class BackDecision : Decision
{
	public override bool Decide (StateController controller)
    {
        bool decision = Time.time - Back.PressTime < 0.75f && Back.ClickedOnce;
        Back.ClickedOnce = false;
        return decision;
	}
}
