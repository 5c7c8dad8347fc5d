/*
 * Opens a subcategory. It shows loading, enables the main list's file-load delegate and stores the
 * selected file as the first grid selection. The main list is then filled from a
 * recommended-content provider for that file.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ShowSubcategoryGrid")]
public class ShowSubCategoryGridAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController) controller;
        ShowSubCategoryGrid(contr);
    }

    private static void ShowSubCategoryGrid(GalleryStateController controller)
    {
        controller.LoadingController.Show();
        controller.MainListController.EnableCurrentFileLoadDelegate();
        GridList.FirstGridSelectedFile = GridList.MainListSelectedFile;

        var contentProvider = ProviderFactory.Get(ProviderType.RecommendedContentList, GridList.MainListSelectedFile);
        // No size vector is passed here, unlike the story and server grids.
        controller.MainListController.SetContentList(contentProvider);
    }
}
