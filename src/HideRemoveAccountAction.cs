using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/HideAddNewAccount")]
public class HideRemoveAccountAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;

        //Temporary, prevents the gallery to show remove account screen with the last shown content
        galleryStateController.MainListController.DisableCurrentFileLoadDelegate();
        galleryStateController.SideListController.DisableCurrentFileLoadDelegate();

        galleryStateController.CloudHeaderController.Hide();
    }
}
