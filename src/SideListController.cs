/*
 * Runs a one-column side list. On init it reconfigures the shared scroll grid to 1 by 7, then
 * fills pooled buttons as content loads and reports clicks through static GridList fields. The
 * selected item is marked by making its button non-interactable after every other button is
 * re-enabled.
 */
using System.Collections;
using Solutions.ContentManaging.Models;
using UnityEngine;

public class SideListController : ListViewController
{
    [SerializeField]
    private SideListView _view;

    private Coroutine _setupScrollComponentsCoroutine;

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();

        _view = GetComponentInChildren<SideListView>(true);
    }

    public override void OnItemClick(Content file)
    {
        // Click handling only records the file and raises a static flag.
        GridList.SideListSelectedFile = file;
        GridList.SideListButtonClicked = true;
    }

    public void UpdateSideButtonColor(Content file)
    {
        // Always set static values
        SideListButton.SelectedIndex = file.Index;
        SideListButton.SelectedDisplayName = file.DisplayName;

        // Enable the rest of the buttons because we are about to potentially deactivate one
        foreach (var button in ScrollController.GetGalleryButtons())
        {
            button.SetButtonInteractable(true);
        }

        // Set button color
        var currentFileIndex = file.Index;
        // GetGalleryButton wraps the file index around the pool, so the disabled button is the
        // pooled one standing for that file.
        var currentButton = ScrollController.GetGalleryButton(currentFileIndex);
        currentButton.SetButtonInteractable(false);
    }

    public override void OnListInit()
    {
        base.OnListInit();

        // Stops any earlier setup still waiting, so only one run reaches FirstListScroll.
        if (_setupScrollComponentsCoroutine != null)
            StopCoroutine(_setupScrollComponentsCoroutine);

        _setupScrollComponentsCoroutine = StartCoroutine(WaitSetupScrollComponents());
    }

    public override void OnContentUnloaded(int index)
    {
        if (index < 0)
            return;

        var button = ScrollController.GetGalleryButton(index);
        button.Reset();
    }

    public override void OnContentLoaded(Content loaded, Texture texture)
    {
        base.OnContentLoaded(loaded, texture);

        var currentFileIndex = loaded.Index;

        var button = ScrollController.GetGalleryButton(currentFileIndex);
        button.Setup(loaded);

        button.AddListener(OnItemClick);
    }

    public override void OnMessageReceived(string msg)
    {
    }

    private IEnumerator WaitSetupScrollComponents()
    {
        SetupScrollComponents();

        // The first scroll waits one frame after the grid is resized and the cache is set up.
        yield return null;

        FirstListScroll(ScrollIndex);
    }

    protected override View GetView()
    {
        return _view;
    }

    private void SetupScrollComponents()
    {
        GridViewChosen = new Vector2(1f, 7f);
        ScrollController.ChangeGridDimensions(GridViewChosen, ListSize);
        ScrollController.ResetButtons();

        var maxConstraint = ScrollController.PooledGridLayoutGroup.ViewAndPoolSizeAndColumns;

        // The cache starts at zero and is sized from the pool's view-and-pool size and its column
        // count.
        ScrollableList.InitCache(Vector2Int.zero, maxConstraint.x, maxConstraint.y);
    }

    public void SetAlpha(float alpha)
    {
        _view.SetAlpha(alpha);
    }

    public void SetBlocksRaycasts(bool value = true)
    {
        _view.SetBlocksRaycasts(value);
    }

    public void BaseDestroyList()
    {
        // Order: grid dimensions cleared, then the base list destroyed, then the scroll components
        // reset.
        ScrollController.ResetGridDimensions();
        base.DestroyList();
        ResetScrollComponents();
    }
}
