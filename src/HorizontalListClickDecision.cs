/*
 * Returns the horizontal list's click flag and clears it, so each click is reported at most once.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/FilterListClick")]
public class HorizontalListClickDecision : Decision {
    public override bool Decide(StateController controller)
    {
        bool buttonClicked = HorizontalList.HorinzontalButtonClicked;
        HorizontalList.HorinzontalButtonClicked = false;
        return buttonClicked;
    }
}
