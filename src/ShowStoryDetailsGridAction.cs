/*
 * Opens a story's contents in the main grid. It sets the back state to Back in GridList and
 * BackUiController, turns story play icons on, and re-enables the file-load delegate. The selected
 * story is stored before a StoryContent provider fills the list with Vector2(8, 3).
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ShowStoryDetailsGrid")]
public class ShowStoryDetailsGridAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController)controller;
        ShowStoryDetailsGrid(contr);
    }

    private static void ShowStoryDetailsGrid(GalleryStateController controller)
    {
        // GridList keeps its own back state, set here alongside the BackUiController state below.
        GridList.BackUiState = BackUi.State.Back;
        MainListButton.EnableStoryPlayIcon = true;

        controller.BackUiController.SetState(BackUi.State.Back);
        controller.MainListController.EnableCurrentFileLoadDelegate();
        GridList.FirstGridSelectedFile = GridList.MainListSelectedFile;

        controller.LoadingController.Show();

        var contentProvider = ProviderFactory.Get(ProviderType.StoryContent, GridList.MainListSelectedFile);
        controller.MainListController.SetContentList(contentProvider, new Vector2(8, 3));
    }
}
