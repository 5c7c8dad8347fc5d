using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/DlnaClick")]
public class DlnaClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        // Only the network entry (index 1, or 2 behind the cfg folder entry) counts as a media-server
        // click. The flag is cleared in every case, so a click on any other index is dropped.
        bool dlnaClicked = GridList.DLNAClick && GridList.SideListSelectedFile.Index == (string.IsNullOrEmpty(Cfg.VideoFolderName) ? 1 : 2);
        GridList.DLNAClick = false;
        return dlnaClicked;
    }
}
