/*
 * Returns the Cloud remove-account click flag and clears it, so each click is reported once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/RemoveAccount")]
public class RemoveAccountDecision : Decision {

    public override bool Decide(StateController controller) {
        bool value = Cloud.RemoveAccountButtonClicked;
        Cloud.RemoveAccountButtonClicked = false;
        return value;
    }

}
