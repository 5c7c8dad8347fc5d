/*
 * On primary press down, selects the handheld button; the click itself is made on release by
 * PrimaryClickUpHandHeldAction.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/HandHeld/PrimaryClickDownHandHeld")]
public class PrimaryClickDownHandHeldAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController)controller;
        contr.HandheldMenuController.SelectButton();
    }
}
