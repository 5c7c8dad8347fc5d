/*
 * Returns the GridList scan-servers flag and clears it, so each request is reported once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/ScanServer")]
public class ScanServerDecision : Decision {

    public override bool Decide(StateController controller) {
        bool value = GridList.ScanServers;
        GridList.ScanServers = false;
        return value;
    }

}
