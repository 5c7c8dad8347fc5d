/*
 * Returns the GridList timeout flag and clears it, so each timeout is reported once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/TimeOutDecision")]
public class TimeOutDecision : Decision
{

    public override bool Decide(StateController controller)
    {
        bool value = GridList.TimeOut;
        GridList.TimeOut = false;
        return value;
    }

}
