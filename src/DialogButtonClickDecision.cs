/*
 * Matches the last clicked dialog button against the one set on this asset. The click is cleared
 * only on a match, so other decision assets watching different buttons can still see it.
 */
using UnityEngine;
using Quabevia;

[CreateAssetMenu (menuName = "PluggableAI/Decisions/DialogButtonClick", fileName = "DialogButtonClickXDecision")]
public class DialogButtonClickDecision : Decision
{
	[SerializeField]
	Dialog.Button button;

	public override bool Decide (StateController controller)
	{
		if (button == Dialog.ButtonClicked) {
			Dialog.ButtonClicked = Dialog.Button.None;
			return true;
		}
		return false;
	}
}
