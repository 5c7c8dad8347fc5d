/*
 * Returns true when Back was clicked while the directory depth is above 0, and consumes the click
 * only then.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/NavigateUp")]
public class NavigateUpDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool navigateUpPressed = Back.ClickedOnce && GridList.DirectoryLevel > 0;

        if (navigateUpPressed)
        {
            Back.ClickedOnce = false;
        }

        return navigateUpPressed;
    }
}
