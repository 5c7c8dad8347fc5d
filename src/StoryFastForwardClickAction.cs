/*
 * Advances the story list to its next file and marks the player's current file as updated, so
 * LoadStoryFileDecision triggers a load.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StoryFastForwardClick")]
public class StoryFastForwardClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryController = (GalleryStateController) controller;

        Player.CurrentFile = (Solutions.ContentManaging.Models.TexturedFile) galleryController.StoryListController.ChangeFile(true);
        // The flag tells LoadStoryFileDecision to load the new file.
        Player.CurrentFileUpdated = true;
    }
}
