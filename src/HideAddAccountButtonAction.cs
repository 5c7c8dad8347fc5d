/*
 * Closes the account UI as a state action, leaving the grid and the other screens as they are.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/HideAddAccountButtonAction")]
public class HideAddAccountButtonAction : Action
{
    public override void Act(StateController controller)
    {
        // The cast throws if the controller is not the gallery type.
        GalleryStateController galleryStateController = (GalleryStateController) controller;

        // Hides both the new-account screen and the account popup.
        galleryStateController.NewAccountScreenController.Hide();
		galleryStateController.AccountPopupController.Hide ();
    }
}
