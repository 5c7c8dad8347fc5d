/*
 * Reports an aspect-ratio button click only once: the static PlayerMenu flag is read, then
 * cleared, so the next check returns false.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/VideoPlayer/AspectRatio/AspectRatioClick")]
public class AspectRatioClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var buttonClicked = PlayerMenu.AspectRatioButtonClicked;
        PlayerMenu.AspectRatioButtonClicked = false;
        return buttonClicked;
    }
}
