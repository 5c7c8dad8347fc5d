/*
 * On primary release, clicks the handheld button that PrimaryClickDownHandHeldAction selected on
 * press down.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/PrimaryClickUpHandHeld")]
public class PrimaryClickUpHandHeldAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController)controller;
        contr.HandheldMenuController.ClickInSelectedButton();
    }
}
