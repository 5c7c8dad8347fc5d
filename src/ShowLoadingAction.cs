/*
 * Shows the loading indicator; the cast throws for controllers that are not
 * GalleryStateController.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/ShowLoading")]
public class ShowLoadingAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController) controller;
        contr.LoadingController.Show();
    }
}
