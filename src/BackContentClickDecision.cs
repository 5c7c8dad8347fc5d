/*
 * True when a main-list click landed on a Back entry; the click flag is cleared only then, so
 * other decisions can still consume clicks on other entries.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/BackContentClick")]
public class BackContentClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool backClicked = GridList.MainListSelectedFile is VRGallery.Back && GridList.MainListButtonClicked;

        if (backClicked)
        {
            GridList.MainListButtonClicked = false;
        }

        return backClicked;
    }
}
