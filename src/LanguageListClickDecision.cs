/*
 * True once per language-list click, because the SubtitlePopup flag is cleared right after it is
 * read.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/LanguageListClick")]
public class LanguageListClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var buttonClicked = SubtitlePopup.LanguageListButtonClicked;
        SubtitlePopup.LanguageListButtonClicked = false;
        return buttonClicked;
    }
}
