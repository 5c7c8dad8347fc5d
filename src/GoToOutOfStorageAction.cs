/*
 * When storage runs out, destroys the home controller's game object through the inherited Destroy.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/GoToOutOfStorage")]
public class GoToOutOfStorageAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryController = (GalleryStateController) controller;

        Destroy(galleryController.HomeController.gameObject);
    }
}
