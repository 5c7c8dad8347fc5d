/*
 * True when a main-list click landed on a media server; the click flag is cleared only then,
 * leaving clicks on other entries for other decisions.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/MediaServerClick")]
public class MediaServerClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool serverClicked = GridList.MainListButtonClicked && GridList.MainListSelectedFile is VRGallery.Server;

        if (serverClicked)
        {
            GridList.MainListButtonClicked = false;
        }

        return serverClicked;
    }
}
