/*
 * Opens the stories tab using only the main list. The list is reset and shown with loading,
 * filtering on and scroll info off. Story play icons are disabled, and the list is filled from a
 * story provider keyed on GridList's selected main-list file.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Platforms.Generic;
using UnityEngine;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/TabClicks/Stories",
    fileName = "StoriesTabClickAction")]
public class StoriesTabClickAction : TabClickAction
{
    protected override void SetupMenu(GalleryStateController controller)
    {
        ResetMainList(controller);
        StartController(controller);
    }

    protected override void StartController(GalleryStateController controller)
    {
        controller.MainListController.Show();
        controller.LoadingController.Show();
        controller.MenuController.SetFilterAvailable(true);
        ScrollInfo.ShowScrollInfo = false;
        MainListButton.EnableStoryPlayIcon = false;

        // The provider goes straight to the main list, because this tab uses no side list.
        IContentProvider contentProvider = ProviderFactory.Get(ProviderType.Story, GridList.MainListSelectedFile);
        controller.MainListController.SetContentList(contentProvider, new Vector2(3, 2));
    }
}
