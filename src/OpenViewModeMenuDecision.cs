/*
 * Returns true once per view-mode button click by reading the shared clicked flag and clearing it
 * before returning.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Viewer/Menu/OpenViewModeMenu")]
public class OpenViewModeMenuDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool viewModeButtonClicked = ViewerMenu.ViewModeButtonClicked;
        ViewerMenu.ViewModeButtonClicked = false;

        return viewModeButtonClicked;
    }
}
