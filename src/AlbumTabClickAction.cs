/*
 * Opens the album tab: both lists are reset, then shown, and the side list is filled from the
 * album side-list provider. The base TabClickAction's load callbacks run first in each override.
 * When either list reports a null file, the sub-action bar's sort-by context is cleared to None.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using Solutions.InputManager.Scripts;
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/TabClicks/Album", fileName = "AlbumTabClickAction")]
public class AlbumTabClickAction : TabClickAction
{

    /// <summary>
    /// Order matters: both lists are reset before StartController shows them and hands the side
    /// list a new provider.
    /// </summary>
    protected override void SetupMenu(GalleryStateController controller)
    {
        ResetSideList(controller);
        ResetMainList(controller);
        StartController(controller);
    }

    protected override void StartController(GalleryStateController controller)
    {
        controller.SideListController.Show();
        controller.MainListController.Show();
        controller.LoadingController.Show(false);
        controller.GridSubActionController.SetContext(GridSubActionController.Context.SortBy);
        controller.MenuController.SetFilterAvailable(true);

        // ScrollInfo.ShowScrollInfo is static, so turning it off here is seen by every reader of
        // it.
        ScrollInfo.ShowScrollInfo = false;

        var contentProvider = ProviderFactory.Get(ProviderType.AlbumSideList, null);
        controller.SideListController.SetContentList(contentProvider, Vector2.zero);
    }

    protected override void OnMainListLoaded(GalleryStateController controller, Content file)
    {
        base.OnMainListLoaded(controller, file);

        // On a null file, the SortBy context set in StartController is replaced with None.
        if (file == null)
        {
            controller.GridSubActionController.SetContext(GridSubActionController.Context.None);
        }
    }

    protected override void OnSideListLoaded(GalleryStateController controller, Content file)
    {
        base.OnSideListLoaded(controller, file);

        if (file == null)
        {
            controller.GridSubActionController.SetContext(GridSubActionController.Context.None);
        }
    }

}
