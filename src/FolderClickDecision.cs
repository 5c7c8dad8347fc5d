/*
 * True when a main-list click landed on a folder; the click flag is cleared only then, so other
 * decisions can still handle clicks on other entries.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/FolderClick")]
public class FolderClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool folderClicked = GridList.MainListButtonClicked && GridList.MainListSelectedFile is VRGallery.Folder;

        if (folderClicked)
        {
            GridList.MainListButtonClicked = false;
        }

        return folderClicked;
    }
}
