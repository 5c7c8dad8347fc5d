/*
 * True while the storage menu is selected on home; the selection is not cleared here, so the
 * result stays true until something else changes it.
 */
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/StorageGridClick")]
public class StorageGridClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return Home.SelectedMenu == HomeMenu.Storage;
    }
}
