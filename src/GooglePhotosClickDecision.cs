/*
 * True whenever the selected home menu is Cloud; nothing is cleared, so repeated calls keep
 * returning true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Home/Decisions/GooglePhotosClick")]
public class GooglePhotosClickDecision : Decision {

    public override bool Decide(StateController controller) {
        if (Home.SelectedMenu == HomeMenu.Cloud) {
            return true;
        } else {
            return false;
        }
    }
}
