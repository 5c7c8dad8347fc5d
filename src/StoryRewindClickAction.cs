/*
 * Steps the story list back to the previous file and marks the player's current file as updated,
 * so LoadStoryFileDecision triggers a load.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StoryRewindClick")]
public class StoryRewindClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryController = (GalleryStateController) controller;

        Player.CurrentFile = (Solutions.ContentManaging.Models.TexturedFile) galleryController.StoryListController.ChangeFile(false);
        Player.CurrentFileUpdated = true;
    }
}
