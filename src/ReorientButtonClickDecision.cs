/*
 * Consumes the reorient button click flag by returning its value and resetting it, so each click
 * triggers one transition.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Viewer/Menu/ReorientButtonClick")]
public class ReorientButtonClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool reorientButtonClicked = ViewerMenu.ReorientButtonClicked;
        ViewerMenu.ReorientButtonClicked = false;

        return reorientButtonClicked;
    }
}
