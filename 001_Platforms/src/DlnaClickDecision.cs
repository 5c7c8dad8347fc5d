using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/DlnaClick")]
public class DlnaClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        // Only side item index 1 counts as a media-server click. The flag is cleared in every
        // case, so a click on any other index is dropped.
        bool dlnaClicked = GridList.DLNAClick && GridList.SideListSelectedFile.Index == 1;
        GridList.DLNAClick = false;
        return dlnaClicked;
    }
}
