/*
 * Opens the story player from the grid. The grid, title and side list are hidden, and after the
 * main list finishes hiding the story UI is set up. Swipes and story list loads then write
 * Player.CurrentFile and set Player.CurrentFileUpdated, which LoadStoryFileDecision consumes to
 * run LoadStoryFileAction.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.InputManager.Scripts;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/StoryPlayer/StartStoryPlayer")]
public class StartStoryPlayerAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        HideGrid(galleryStateController, () => StartStoryPlayer(galleryStateController));
    }

    private static void HideGrid(GalleryStateController controller, UnityAction callback = null)
    {
        // Records whether the side list was active before it is hidden below.
        GridList.IsActive = controller.SideListController.isActiveAndEnabled;
        controller.SideListController.Hide();
        controller.ScreenTitleController.Hide();
        // The story player is built from this hide callback, after the main list has finished
        // hiding.
        controller.MainListController.Hide(callback);

        // Reset the flag to play the next file in slideshow
        Player.Completed = false;
    }

    private static void StartStoryPlayer(GalleryStateController controller)
    {
        // A swipe moves to the next or previous story; CloseStoryPlayerAction clears
        // InputManager.OnSwipe again.
        InputEvents.OnSwipeEvent = (next) => ChangeStoryFile(next, controller);
        InputManager.OnSwipe = InputEvents.OnSwipeEvent;

        controller.VideoReticleController.SetEnabled(false);
        controller.BackUiController.SetState(BackUi.State.Back, false);
        controller.BackUiController.Show();
        controller.MoreSubMenuController.SetContext(MoreSubMenuView.Context.Story);
        // Skybox brightness comes from PlayerPrefs; with no stored "Brightness" key GetFloat
        // returns 0.
        controller.SkyboxController.ChangeValue(PlayerPrefs.GetFloat("Brightness"));
        controller.LoadingController.Show(null);
        // Set before the story list is shown and loaded.
        controller.ViewerListController.CanRecreate = false;
        controller.MenuController.SetupStoryMenu(GridList.MainListSelectedFile);
        HandHeld.CurrentMenuType = HandheldMenuController.MenuType.StoryMenu;
        controller.StoryListController.Show();

        controller.StoryListController.EnableCurrentFileLoadDelegate();
        // Each loaded story becomes the current file in normal 2D view mode, and the update flag
        // is raised so LoadStoryFileDecision fires.
        controller.StoryListController.SetCurrentLoadDelegate(file =>
        {
            Player.CurrentFile = (TexturedFile) file;
            Player.CurrentFileUpdated = true;
            Viewer.CurrentViewMode = VRGallery.ViewMode.Normal2D;
        });

        IContentProvider storyProvider =
            ProviderFactory.Get(ProviderType.Story, GridList.FirstGridSelectedFile);

        // The list opens scrolled to the index of the first file selected in the grid.
        controller.StoryListController.SetContentList(storyProvider, 
            scrollIndex: GridList.FirstGridSelectedFile.Index);
    }

    private static void ChangeStoryFile(bool next, GalleryStateController controller)
    {
        // Same effect as the fast-forward and rewind click actions, driven by swipe direction.
        Player.CurrentFile = (TexturedFile) controller.StoryListController.ChangeFile(next);
        Player.CurrentFileUpdated = true;
    }
}
