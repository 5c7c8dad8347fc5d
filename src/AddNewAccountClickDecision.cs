/*
 * Reports and consumes a pending add-new-account click: the flag is reset on every check, so a
 * single click gives true just once.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/AddNewAccountClickDecision")]
public class AddNewAccountClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool addNewAccountClicked = Cloud.AddNewAccountButtonClicked;
        Cloud.AddNewAccountButtonClicked = false;
        return addNewAccountClicked;
    }
}
