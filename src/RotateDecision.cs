/*
 * Returns the rotate click flag and clears it, so each rotate click is acted on once.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Viewer/Menu/Rotate")]
public class RotateDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool rotateClicked = ViewerMenu.RotateClicked;
        ViewerMenu.RotateClicked = false;

        return rotateClicked;
    }
}
