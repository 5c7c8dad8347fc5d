/*
 * Hides the loading indicator as a state action, with no completion callback.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/HideLoading")]
public class HideLoadingAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        // Null means nothing runs after the hide.
        galleryStateController.LoadingController.Hide(null);
    }
}
