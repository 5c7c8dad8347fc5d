using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/BackUi/ShowBackUi")]
public class ShowBackUiAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController myController = (GalleryStateController)controller;
        ShowBackUi(myController);
    }

    /// <summary>
    /// Auto-hide is disabled so the back UI stays shown until hidden explicitly.
    /// </summary>
    static void ShowBackUi(GalleryStateController controller)
    {
        controller.BackUiController.SetAutoHideActive(false);
        controller.BackUiController.Show();
    }
}
