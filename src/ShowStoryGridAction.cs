/*
 * Lists stories for the selected main-list file: play icons off, back button in Home state, and a
 * Story provider set with Vector2(3, 2). Unlike the details view, it leaves loading and the load
 * delegate untouched.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/ShowStoryGrid")]
public class ShowStoryGridAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController) controller;
        ShowStoryGrid(contr);
    }

    private static void ShowStoryGrid(GalleryStateController controller)
    {
        MainListButton.EnableStoryPlayIcon = false;

        controller.BackUiController.SetState(BackUi.State.Home);

        var contentProvider = ProviderFactory.Get(ProviderType.Story, GridList.MainListSelectedFile);
        controller.MainListController.SetContentList(contentProvider, new Vector2(3, 2));
    }
}
