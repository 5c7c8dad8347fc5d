/*
 * Returns the Home deny-permission flag and clears it, so each set flag is consumed once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Home/DenyPermission")]
public class DenyPermisionDecision : Decision {

    public override bool Decide(StateController controller) {
        var value = Home.DenyPermision;
        Home.DenyPermision = false;
        return value;
    }

}
