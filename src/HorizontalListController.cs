/*
 * Drives a one-row thumbnail strip. When the list initializes, it sizes the grid and creates the
 * thumbnail cache and atlas, then scrolls to the start index over successive frames. Each loaded
 * item sets up its pooled button with this controller as the click handler. A click on an intact
 * file publishes it through HorizontalList, and also through Player unless it is a filter. The
 * close button sets Close.CloseButtonClicked.
 */
using System.Collections;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Solutions.InspectorPopulable;

using Solutions.Platforms;

/// <summary>
/// Horizontal list controller.
/// It's in charge of the logic when initializing, scrolling, unloading or destroying the list.
/// </summary>
public class HorizontalListController : ListViewController
{
    [SerializeField]
    HorizontalListView _view;

    Coroutine _setupScrollComponentsCoroutine;

    /// <summary>
    /// Declared with new, so it hides any base Awake instead of overriding it; the close listener
    /// is added in this Awake.
    /// </summary>
    public new void Awake()
    {
        _view.closeButton.onClick.AddListener(()=>{
            Close.CloseButtonClicked = true;
        });
    }

    private void OnDisable()
    {
        ScrollController.HideGoToTop();
    }

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        _view = GetComponentInChildren<HorizontalListView>(true);
    }

    public override void OnItemClick(Content file)
    {
        // Clicks on corrupted files do nothing.
        if(((File) file).IsCorrupted) {
            return;
        }

        // Filters are published only to HorizontalList, so the player's current file stays
        // unchanged.
        if(!(file is VRGallery.MediaFilter)) {
            Player.CurrentFile = file;
        }
        HorizontalList.CurrentFile = file;
        HorizontalList.HorinzontalButtonClicked = true;
    }

    /// <summary>
    /// Updates interactable property from HorizontalList.
    /// </summary>
    public void UpdateButtonInteractable(Content file)
    {
        // All buttons are re-enabled first, so only the button at file.Index ends up
        // non-interactable.
        foreach(var button in ScrollController.GetGalleryButtons())
        {
            button.SetButtonInteractable(true);
        }

        var fileButton = ScrollController.GetGalleryButton(file.Index);
        fileButton.SetButtonInteractable(false);
    }

    #region IListService

    public override void OnListInit()
    {
        base.OnListInit();
        // A setup that is still running is stopped, so two setups never interleave when the list
        // is initialized again.
        if(_setupScrollComponentsCoroutine != null)
        {
            StopCoroutine(_setupScrollComponentsCoroutine);
        }
        _setupScrollComponentsCoroutine = StartCoroutine(WaitSetupScrollComponents());
    }

    public override void OnContentUnloaded(int index)
    {
        // Negative indexes are skipped.
        if(index < 0) { return; }

        var button = ScrollController.GetGalleryButton(index);
        button.Reset();
    }

    public override void OnContentLoaded(Content content, Texture texture)
    {
        base.OnContentLoaded(content, texture);

        int itemIndex = content.Index;

        var button = ScrollController.GetGalleryButton(itemIndex);
        var grid = ScrollController.PooledGridLayoutGroup;

        button.Setup(content, texture, grid.cellSize, grid.spacing, GridViewChosen);
        button.AddListener(OnItemClick);
    }

    public override void OnMessageReceived(string msg)
    {
        switch(msg)
        {
            case "complete_filter":
                // A "complete_filter" message sets HorizontalList.ViewerFileLoaded.
                HorizontalList.ViewerFileLoaded = true;
                break;
        }
    }

    #endregion

    #region Private Methods

    IEnumerator WaitSetupScrollComponents()
    {
        // Each yield waits one frame, so the grid dimensions take effect before the buttons are
        // prepared for the atlas, and the buttons are ready before the first scroll.
        SetupScrollComponents();
        yield return null;

        ScrollController.SetupButtonsForAtlas();
        yield return null;

        FirstListScroll(ScrollIndex);
    }

    void SetupScrollComponents()
    {
        // The strip is always 4 by 1, whatever grid was passed to SetContentList.
        GridViewChosen = new Vector2Int(4, 1);

        ScrollController.ChangeGridDimensions(GridViewChosen, ListSize);
        ScrollController.ResetButtons();

        var viewAndPoolSizeAndColumns = ScrollController.PooledGridLayoutGroup.ViewAndPoolSizeAndColumns;
        var atlasThumbSize = ScrollController.GetGridAtlasThumbnailSize(false);

        ScrollableList.InitCache(atlasThumbSize, viewAndPoolSizeAndColumns.x, viewAndPoolSizeAndColumns.y);
        ScrollableList.CreateAtlas(ScrollController.PooledGridLayoutGroup.GridViewAndPoolSize);
    }

    protected override View GetView()
    {
        return _view;
    }

    #endregion
}
