/*
 * Reports and consumes a pending account-button click: the flag is cleared on every check, so each
 * click yields true only once.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/AccountClick")]
public class AccountClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool accountClicked = Cloud.AccountButtonClicked;
        Cloud.AccountButtonClicked = false;
        return accountClicked;
    }
}
