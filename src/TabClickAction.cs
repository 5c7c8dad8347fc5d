/*
 * Base class for the home tabs. It locks the controller, hides the home view with a callback and
 * sets the screen title from the selected home menu. The callback wires the list-load handlers,
 * shows the back button and lets the subclass build its lists, then unlocks. Subclasses choose
 * which lists to reset in SetupMenu and which provider starts loading in StartController. The load
 * handlers hide the loading view and show a warning for empty lists.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using Platforms.Generic;
using Solutions.SAnalytics;
using UnityEngine;
using UnityEngine.Events;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

public abstract class TabClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        HideHome(galleryStateController, () => StartGrid(galleryStateController));
    }

    private void HideHome(GalleryStateController controller, UnityAction callback)
    {
        controller.Lock();

        controller.HomeController.Hide(callback);

        string screenTitle;
        // Maps the selected home menu to its localization key, so Pictures gives "menu_pictures".
        // Any other value falls back to the enum's name as the key and logs an error.
        switch (Home.SelectedMenu)
        {
            case HomeMenu.Recommended:
                screenTitle = "menu_recommended";
                break;
            case HomeMenu.Pictures:
                screenTitle = "menu_pictures";
                break;
            case HomeMenu.Album:
                screenTitle = "menu_albums";
                break;
            case HomeMenu.Stories:
                screenTitle = "menu_stories";
                break;
            case HomeMenu.Storage:
                screenTitle = "menu_storage";
                break;
            case HomeMenu.Cloud:
                screenTitle = "menu_cloud";
                break;
            case HomeMenu.MoreInfo:
            case HomeMenu.None:
            default:
                screenTitle = Home.SelectedMenu.ToString();
                Debug.LogError("Why this was called? O.o");
                break;
        }

        controller.ScreenTitleController.SetTitle(I18N.Get(screenTitle), Home.SelectedMenu);
    }

    private void StartGrid(GalleryStateController controller)
    {
        // The finally block releases the lock taken in HideHome even when setup throws.
        try
        {
            // Load handlers are set before SetupMenu hands any list its provider, so the first
            // load reaches them.
            SetFirstLoadDelegates(controller);
            SetupBackUi(controller);
            SetupMenu(controller);
        }
        finally
        {
            controller.Unlock();
        }
    }

    protected abstract void SetupMenu(GalleryStateController controller);
    protected abstract void StartController(GalleryStateController controller);

    private static void SetupBackUi(GalleryStateController controller)
    {
        GridList.BackUiState = BackUi.State.Home;
        controller.BackUiController.SetState(BackUi.State.Home, false);
        controller.BackUiController.Show();
    }

    private void SetFirstLoadDelegates(GalleryStateController controller)
    {
        // Show-load-UI requests from the main list toggle the loading view through SetLoadActive.
        controller.MainListController
            .SetShowLoadUiDelegate(active => SetLoadActive(controller, active));
        controller.MainListController
            .SetCurrentLoadDelegate(file => OnMainListLoaded(controller, file));
        controller.SideListController
            .SetCurrentLoadDelegate(file => OnSideListLoaded(controller, file));

        controller.MainListController.EnableCurrentFileLoadDelegate();
        controller.SideListController.EnableCurrentFileLoadDelegate();
    }

    /// <summary>
    /// Runs when the main list reports its current file. Handling is disabled at once, so later
    /// loads skip it until it is re-enabled, and a null file shows the no-items warning.
    /// </summary>
    protected virtual void OnMainListLoaded(GalleryStateController controller, Content file)
    {
        controller.MainListController.DisableCurrentFileLoadDelegate();
        if (file == null)
        {
            controller.MainListController.SetGridWarningText(I18N.Get("no_items"));
        }

        controller.LoadingController.Hide();
        controller.DeepLinkRobot.OnListLoaded();
    }

    /// <summary>
    /// Disables the handlers of both lists, then either warns and hides an empty side list or
    /// selects its first entry. Overrides such as the cloud photos tab call this first.
    /// </summary>
    protected virtual void OnSideListLoaded(GalleryStateController controller, Content file)
    {
        controller.SideListController.DisableCurrentFileLoadDelegate();
        controller.MainListController.DisableCurrentFileLoadDelegate();
        controller.LoadingController.Hide();
        if (file == null)
        {
            controller.MainListController.SetGridWarningText(I18N.Get("no_items"));
            controller.SideListController.Hide();
        }
        else
        {
            controller.SideListController.SetSelected(0);
        }

        controller.DeepLinkRobot.OnListLoaded();
    }

    /// <summary>
    /// Scroll state is reset before the list is destroyed, leaving the list empty for the next
    /// provider.
    /// </summary>
    protected static void ResetSideList(GalleryStateController controller)
    {
        controller.SideListController.ResetScrollComponents();
        controller.SideListController.DestroyList();
    }

    protected static void ResetMainList(GalleryStateController controller)
    {
        controller.MainListController.ResetScrollComponents();
        controller.MainListController.DestroyList();
    }

    private static void SetLoadActive(GalleryStateController controller, bool active)
    {
        if (active)
        {
            controller.LoadingController.Show();
        }
        else
        {
            controller.LoadingController.Hide();
        }
    }
}
