/*
 * Refreshes which horizontal-list buttons are interactable for the file selected in
 * HorizontalList.CurrentFile.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/VideoThumbClick")]
public class SelectHorizontalListButtonAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        galleryController.HorizontalListController.UpdateButtonInteractable(HorizontalList.CurrentFile);
    }
}
