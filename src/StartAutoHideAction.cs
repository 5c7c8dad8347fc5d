using UnityEngine;
using Quabevia;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CanAutoHide")]
public class StartAutoHideAction : Action
{
    /// <summary>
    /// Set per asset, so one action class serves both to enable and to disable auto-hide.
    /// </summary>
    public bool canAutoHide;

    public override void Act(StateController controller)
    {
        GalleryStateController  myController = (GalleryStateController)controller;
        myController.BackUiController.SetAutoHideActive(canAutoHide);
    }
}
