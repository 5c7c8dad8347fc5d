/*
 * Dims both grid lists to half opacity and stops them blocking raycasts; SetGridInteractableAction
 * restores 1 and true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/ResetGridInteractable")]
public class ResetGridInteractableAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController) controller;

        contr.SideListController.SetAlpha(0.5f);
        contr.MainListController.SetAlpha(0.5f);
        contr.MainListController.SetBlocksRaycasts(false);
        contr.SideListController.SetBlocksRaycasts(false);
    }
}
