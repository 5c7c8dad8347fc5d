/*
 * Swaps the viewer menu for a horizontal filter list. It locks the controller, hides the back
 * button, and hides the menu with a callback. When the hide completes, the callback unlocks, shows
 * the list and fills it from a provider chosen by whether the current file has a cloud id.
 */
using Quabevia;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging;
using Models.Content.File.TexturedFile.Media.Image;
using UnityEngine;
using UnityEngine.Events;
using VRGallery;
using Platforms.Generic;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/OpenFilterMenu")]
public class OpenFilterMenuAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        HideMenu(stateController, () => ShowFilterList(stateController));
    }

    private static void HideMenu(GalleryStateController controller, UnityAction callback)
    {
        controller.Lock();

        controller.MenuController.Hide(callback);
        controller.BackUiController.Hide();
    }

    private static void ShowFilterList(GalleryStateController controller)
    {
        controller.Unlock();

        controller.HorizontalListController.Show();

        IContentProvider contentProvider;
        // Files with a null or empty cloud id use the local filter list provider; all others use
        // the cloud provider.
        if (string.IsNullOrEmpty(Viewer.CurrentFile.CloudId))
        {
            contentProvider = ProviderFactory.Get(ProviderType.FilterLocalList, Viewer.CurrentFile);
        }
        else
        {
            contentProvider = ProviderFactory.Get(ProviderType.FilterCloudType, Viewer.CurrentFile);
        }
        
        // The cast to Image requires the current file to be an image. Its MediaFilterId sets the
        // list's starting scroll index.
        controller.HorizontalListController.SetContentList(contentProvider, scrollIndex: ((Image) Viewer.CurrentFile).MediaFilterId);
    }
}
