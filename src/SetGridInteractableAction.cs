/*
 * Restores both grid lists to full opacity with raycast blocking on, undoing
 * ResetGridInteractableAction's dimming.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/SetGridInteractable")]
public class SetGridInteractableAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController) controller;

        contr.SideListController.SetAlpha(1f);
        contr.MainListController.SetAlpha(1f);
        contr.MainListController.SetBlocksRaycasts(true);
        contr.SideListController.SetBlocksRaycasts(true);
    }
}
