/*
 * Consumes a language button click: the SubtitlePopup flag is returned once and reset to false.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/LanguageClick")]
public class LanguageClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var buttonClicked = SubtitlePopup.LanguageButtonClicked;
        SubtitlePopup.LanguageButtonClicked = false;
        return buttonClicked;
    }
}
