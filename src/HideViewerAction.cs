/*
 * Closes the viewer and returns to the gallery grid in two phases. HideViewer locks the
 * controller, keeps the viewed file, clears the viewer state and hides the viewer, passing
 * ShowGrid as the hide callback. ShowGrid copies the main list's grid, provider and scroll index
 * into static fields. It then rebuilds the main list either at once or after the side list reports
 * a load. OnSideListLoaded restores that copy and unlocks the controller, which ends the lock
 * HideViewer took.
 */
using Quabevia;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.Events;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/Viewer/HideViewer")]
public class HideViewerAction : Quabevia.Action
{
    /// <summary>
    /// These static fields are shared by every instance. ShowGrid writes them and OnSideListLoaded
    /// reads them, so they must be set before the side list's load delegate fires.
    /// </summary>
    private static Vector2 gridChosen;
    private static IContentProvider provider;
    private static int scrollIndex;
    /// <summary>
    /// The file the viewer showed, kept when the viewer clears it so the grid can scroll to it.
    /// </summary>
    private static TexturedFile viewedFile;
        
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        HideViewer(galleryStateController, () => ShowGrid(galleryStateController));    
    }
    
    private static void HideViewer(GalleryStateController controller, UnityAction callback = null)
    {
        // The controller is unlocked only in OnSideListLoaded, so it stays locked until the main
        // list has been restored.
        controller.Lock();
        Viewer.CurrentViewMode = ViewMode.None;
        viewedFile = Viewer.CurrentFile;
        Viewer.CurrentFile = null;
        controller.ViewerListController.SetCurrentLoadDelegate(null);
        controller.ViewerListController.OnRecreate = null;

        // ShowGrid runs as the callback passed here, not directly from Act.
        controller.ViewerController.Hide(callback);
        controller.ViewerController.CloseViewer();
        controller.MainListController.Hide();
        controller.MainListController.Hide(false);
        
        // The loading indicator is shown through the menu's hide callback.
        controller.MenuController.Hide(() => controller.LoadingController.Show());
        controller.CameraController.Reset();
        controller.MainListController.EnableCurrentFileLoadDelegate();
        controller.BackUiController.SetAutoHideActive(false);
        controller.GifPlayer.Release();
        controller.GifPlayer.SetActive(false);
    }  
    
    private static void ShowGrid(GalleryStateController controller)
    {      
        gridChosen = controller.MainListController.GridViewChosen;
        // CurrentProvider must be non-null, because both branches below call GetProviderType on
        // it.
        provider = controller.MainListController.CurrentProvider;
        scrollIndex = controller.MainListController.ScrollIndex;
        
        // Example: with the grid list active and a GooglePhotosMainList provider, the side list is
        // rebuilt first and OnSideListLoaded runs from its load delegate. With a Story provider,
        // OnSideListLoaded runs at once.
        if (GridList.IsActive && !IsStoriesProvider(provider.GetProviderType()))
        {
            controller.SideListController.EnableCurrentFileLoadDelegate();
            // OnSideListLoaded ignores the loaded file, and its first step turns the side list's
            // load delegate off again.
            controller.SideListController.SetCurrentLoadDelegate(file => OnSideListLoaded(controller, file));
            controller.MainListController.Hide(false);
            controller.SideListController.Show();
            controller.SideListController.RecreateList();
        }
        else
        {
            OnSideListLoaded(controller);
        }
        
        controller.ViewerListController.DestroyList();
        controller.SkyboxController.ChangeValue(1);
        controller.BackUiController.SetState(GridList.BackUiState, false);
        controller.ScreenTitleController.Show();
        controller.BackUiController.Show();
        SmoothPointer.PointerEnabled = true;
    }

    private static void OnSideListLoaded(GalleryStateController controller, Content file = null)
    {
        // This undoes the EnableCurrentFileLoadDelegate call from the side-list branch of
        // ShowGrid.
        controller.SideListController.DisableCurrentFileLoadDelegate();
        
        controller.MainListController.Show();
        // viewedFile may be null when the viewer was in its loading state with no file.
        controller.MainListController.SetInitialContentToScroll(viewedFile);
        controller.MainListController.SetContentList(provider, gridChosen, scrollIndex);
        
        if (IsGooglePhotosProvider(provider.GetProviderType()))
        {
            controller.CloudHeaderController.Show();
        }
        
        controller.Unlock();
    }

    /// <summary>
    /// Only the two Google Photos list types show the cloud header; every other type returns false.
    /// </summary>
    private static bool IsGooglePhotosProvider(ProviderType providerType)
    {
        switch (providerType)
        {
            case ProviderType.GooglePhotosMainList:
            case ProviderType.GooglePhotosVideoList:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// These story types skip the side list and restore the main list at once.
    /// </summary>
    private static bool IsStoriesProvider(ProviderType providerType)
    {
        switch (providerType)
        {
            case ProviderType.Story:
            case ProviderType.StoryContent:
            case ProviderType.OAuthGoogleMyBusinessStories:
                return true;
            default:
                return false;
        }
    }
}
