/*
 * Drives the main gallery grid. It chooses a grid size from the item count when none is given,
 * builds the thumbnail cache and atlas over successive frames after initialization, and sets up or
 * resets pooled buttons as items load and unload. Provider messages toggle a loading indicator
 * through a delegate and show localized grid warnings. A breadcrumb sub-controller handles folder
 * navigation. Clicks publish the selected item through GridList, dropping corrupted files unless
 * they are navigation items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Solutions.Platforms;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Main list controller.
/// It's in charge of the logic when initializing, scrolling, unloading or destroying the list.
/// </summary>
public class MainListController : ListViewController
{
    [SerializeField]
    BreadcrumbSubController _breadcrumbSubController;

    [SerializeField]
    GridWarning _gridWarning;

    [SerializeField]
    MainListView _view;

    [SerializeField]
    ScrollInfo _scrollInfo;

    Coroutine _setupScrollComponentsCoroutine;

    Texture2D _atlasTexture;
    UnityAction<bool> _showLoadUiDelegate;

    public MainListView View
    {
        get { return _view; }
    }

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        _view = GetComponentInChildren<MainListView>(true);
        _gridWarning = GetComponentInChildren<GridWarning>(true);
        _scrollInfo = InspectorUtils.GetComponentInChild<ScrollInfo>( gameObject, "Scrollbar Vertical" );
    }

    #region Clicks

    public override void OnItemClick(Content file)
    {
        bool isBack = file is VRGallery.Back;
        bool isFolder = file is VRGallery.Folder;
        bool isSubCategory = file is VRGallery.SubCategory;
        File itemAsFile = file as File;
        bool isCorrupted = itemAsFile != null && itemAsFile.IsCorrupted;
        // A corrupted file gives a null selection, but back, folder and sub-category items always
        // pass; the click flag is set in every case.
        GridList.MainListSelectedFile = !isCorrupted || isBack || isFolder || isSubCategory ? file : null;
        GridList.MainListButtonClicked = true;
    }

    #endregion

    public override void ResetScrollComponents()
    {
        base.ResetScrollComponents();
        SetGridWarningActive(false);
        _scrollInfo.Reset();
    }

    public override void OnMessageReceived(string msg)
    {
        // Every message hides the loading indicator except "refresh", which shows it and rebuilds
        // the grid for the current size; the error messages also show a localized warning.
        switch(msg)
        {
            case "complete":
                SetLoadingActive(false);
                break;
            case "no_network":
                SetLoadingActive(false);
                SetGridWarningText(I18N.Get("error_msg_no_network_connection"));
                break;
            case "refresh":
                SetLoadingActive(true);
                ScrollController.ChangeGridDimensions(GridViewChosen, ListSize);
                break;
            case "not_available":
                SetLoadingActive(false);
                SetGridWarningText(I18N.Get("error_msg_fail_to_connect_network"));
                break;
            case "unknown_error":
                SetLoadingActive(false);
                SetGridWarningText(I18N.Get("error_msg_unknown_error"));
                break;
            case "on_content_browse_loaded":
                SetLoadingActive(false);
                break;
            case "no_items_in_folder":
                SetLoadingActive(false);
                SetGridWarningText(I18N.Get("no_items"));
                break;
        }
    }

    static Vector2 ChooseGridByContentSize(int contentSize)
    {
        // Fewer than 12 items give (3, 2), 12 to 23 give (4, 3), and 24 or more give (8, 3); for
        // example, 5 items give (3, 2) and 12 give (4, 3).
        if (contentSize < 12)
            return new Vector2(3, 2);
        if (contentSize < 24)
            return new Vector2(4, 3);

        /* If it has 24 items or more in grid, use 8 x 3 */
        return new Vector2(8, 3);
    }

    void SetGridWarningActive(bool enable)
    {
        _gridWarning.SetActive(enable);
    }

    public void SetGridWarningText(string text)
    {
        _gridWarning.SetWarningText(text);
        // Setting a warning also resets the grid dimensions.
        ScrollController.ResetGridDimensions();
    }

    protected override View GetView()
    {
        return _view;
    }

    #region Dlna

    public void DisconnectDlna()
    {
        PlatformService.DisconnectDlna();
    }

    #endregion

    #region Scroll Management

    protected override int TransformIndex(int newIndex)
    {
        var grid = ScrollController.PooledGridLayoutGroup;

        // Start of the group that holds ScrollIndex; the range runs from there for
        // ViewAndPoolSize.x elements.
        int indexCellFrontier = grid.GetGroupIndexByElement(ScrollIndex) * grid.groupSize;
        int viewLength = grid.ViewAndPoolSize.x;

        // With a group start of 8 and a ViewAndPoolSize.x of 12, the range is 8 to 20. A found
        // index of 5 is returned as it is, and 15 keeps ScrollIndex. An index of 25 with a 4 by 3
        // GridViewSize returns 25 - 4 * 2 = 17.
        Vector2Int viewRange = new Vector2Int(indexCellFrontier, indexCellFrontier + viewLength);

        // Not maintaining the view? Gonna have to change your ScrollIndex to firstIndex!
        if (newIndex < viewRange.x)
        {
            return newIndex; // firstIndex
        }
        else if (newIndex <= viewRange.y)
        {
            // Keep ScrollIndex as it is. No need to change it.
            return ScrollIndex;
        }
        else
        {
            // Keep current index + the scroll index offset, change the section.
            int itensInVisibleViewpoint = Mathf.RoundToInt(ScrollController.GridViewSize.x * (ScrollController.GridViewSize.y - 1));
            return newIndex - itensInVisibleViewpoint;
        }
    }

    void SetLoadingActive(bool active)
    {
        // Does nothing until SetShowLoadUiDelegate has supplied a delegate.
        if (_showLoadUiDelegate != null)
        {
            _showLoadUiDelegate(active);
        }
    }

    public void SetShowLoadUiDelegate(UnityAction<bool> action)
    {
        _showLoadUiDelegate = action;
    }

    #endregion

    #region Breadcrumb

    public void ClearBreadcrumb()
    {
        _breadcrumbSubController.ClearBreadcrumb();
    }

    public void SetupBreadcrumb(Content file, BreadcrumbType type)
    {
        _breadcrumbSubController.Setup(file as File, type);
    }

    public void SetupBreadcrumb(BreadcrumbType type)
    {
        _breadcrumbSubController.SetupBreadcrumb(type);
    }

    public void ShowBreadcrumb(bool fade = true)
    {
        _breadcrumbSubController.Show(fade);
    }

    public void HideAll(UnityAction callback = null)
    {
        // Hides the view, the go-to-top control and the breadcrumb; the breadcrumb is hidden
        // without a fade.
        Hide(callback);
        ScrollController.HideGoToTop();
        _breadcrumbSubController.Hide(false);
    }

    public void NavigateUp()
    {
        _breadcrumbSubController.NavigateUp(); // click only can be made when is visible
    }

    #endregion

    #region Controller methods

    public void SetAlpha(float alpha)
    {
        _view.SetAlpha(alpha);
    }

    public void SetBlocksRaycasts(bool value = true)
    {
        _view.SetBlocksRaycasts(value);
    }

    #endregion

    #region IListService

    public override void OnContentLoaded(Content content, Texture texture)
    {
        Solutions.GooglePhotosAPI.Model.AddAccount accountInfo = content as Solutions.GooglePhotosAPI.Model.AddAccount;
        // Add-account entries get no button setup, and they do not reach the current-file
        // callback.
        if (accountInfo != null)
        {
            return;
        }

        base.OnContentLoaded(content, texture);

        // Any loaded item hides the grid warning.
        SetGridWarningActive(false);

        int itemIndex = content.Index;

        GalleryButton button = ScrollController.GetGalleryButton(itemIndex);
        var grid = ScrollController.PooledGridLayoutGroup;

        button.Setup(content, texture, grid.cellSize, grid.spacing, GridViewChosen);
        button.AddListener(OnItemClick);
    }

    public override void OnContentUnloaded(int index)
    {
        if (index < 0)
            return;

        GalleryButton button = ScrollController.GetGalleryButton(index);
        var grid = ScrollController.PooledGridLayoutGroup;

        // An unloaded slot is reset and then shown as a placeholder the size of the grid's cells.
        button.Reset();
        button.SetPlaceholder(grid.cellSize);
    }

    public override void OnListInit()
    {
        base.OnListInit();
        if(_setupScrollComponentsCoroutine != null)
        {
            StopCoroutine(_setupScrollComponentsCoroutine);
        }
        // A previous run is always stopped first. The new run starts only while the component is
        // active and enabled, since Unity cannot start coroutines on inactive objects.
        if (isActiveAndEnabled)
        {
            _setupScrollComponentsCoroutine = StartCoroutine(WaitSetupScrollComponents());
        }
    }

    public override void OnSizeChanged()
    {
        base.OnSizeChanged();

        // After a size change, the grid is rebuilt for the new count, the current scroll index is
        // restored, and GridList is told to hide loading.
        ScrollController.ChangeGridDimensions(GridViewChosen, ListSize);
        ScrollController.Scroll(ScrollIndex);

        GridList.HideLoading = true;
    }

    #endregion

    #region Private Methods

    IEnumerator WaitSetupScrollComponents()
    {
        // Frames are yielded so that each stage's layout takes effect before the next: grid and
        // cache first, then the atlas buttons, then the first scroll.
        SetupScrollComponents();
        yield return null;

        ScrollController.SetupButtonsForAtlas();
        yield return null;

        FirstListScroll(ScrollIndex);
    }

    void SetupScrollComponents()
    {
        // A zero grid means none was forced through SetContentList, so one is chosen from the item
        // count.
        if (GridViewChosen == Vector2.zero)
        {
            GridViewChosen = ChooseGridByContentSize(ListContentSize);
        }

        ScrollController.ChangeGridDimensions(GridViewChosen, ListSize);

        var viewAndPoolSizeAndColumns = ScrollController.PooledGridLayoutGroup.ViewAndPoolSizeAndColumns;

        var providerType = CurrentProvider.GetProviderType();
        // Story content uses placeholder buttons and the larger atlas thumbnails; every other type
        // uses the regular size without placeholders.
        if(providerType == ProviderType.StoryContent)
        {
            ScrollController.SetPlaceholderButtons(true);

            ScrollableList.InitCache(ScrollController.GetGridAtlasThumbnailSize(hasBigThumb: true), viewAndPoolSizeAndColumns.x, viewAndPoolSizeAndColumns.y);
        }
        else
        {
            ScrollController.SetPlaceholderButtons(false);

            ScrollableList.InitCache(ScrollController.GetGridAtlasThumbnailSize(false), viewAndPoolSizeAndColumns.x, viewAndPoolSizeAndColumns.y);
        }

        ScrollableList.CreateAtlas(ScrollController.PooledGridLayoutGroup.GridViewAndPoolSize);
    }

    public override void DestroyList()
    {
        // Only destroys the scrollable list, so this controller stays in the running lists and
        // RecreateAllLists still rebuilds it.
        ScrollableList.Destroy();
    }

    public void BaseDestroyList()
    {
        // Full teardown: destroys the list and unregisters it, then resets and deactivates the
        // pooled buttons.
        base.DestroyList();
        base.ResetScrollComponents();
    }

    #endregion
}
