/*
 * Returns the angle-view button click flag and resets it, so one click yields one true result.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Viewer/Thumb360Click")]
public class Thumb360ClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool angleViewButtonClicked = Viewer.AngleViewButtonClicked;
        Viewer.AngleViewButtonClicked = false;

        return angleViewButtonClicked;
    }
}
