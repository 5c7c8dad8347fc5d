/*
 * Drives a scrollable account list inside a popup. When the list initialises, it sizes the scroll
 * area for at most four visible rows. One frame later it rebuilds the grid, buttons and cache, and
 * scrolls to the current index. As items load, each gallery button is set up and wired to the
 * click handler. A click stores the chosen file in Cloud.AccountListFileSelected and disables that
 * file's button while re-enabling all others.
 */
using System.Collections;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.UI;

public class AccountListController : ListViewController
{
    [SerializeField] private AccountPopupView _view;

    private Coroutine _setupScrollComponentsCoroutine;

    private LayoutElement _layoutElement;

    /// <summary>
    /// Caches the LayoutElement on the scroll controller; SetupScrollComponents writes its
    /// minHeight, so Awake must run before the list is initialised.
    /// </summary>
    private void Awake()
    {
        _layoutElement = this.ScrollController.GetComponent<LayoutElement>();
    }

    public override void OnItemClick(Content file)
    {
        Cloud.AccountListFileSelected = file;
        UpdateSideButtonColor(file);
    }

    /// <summary>
    /// Marks the selection by making every button interactable, then disabling only the one at
    /// file.Index. Only the most recent pick stays non-interactable.
    /// </summary>
    private void UpdateSideButtonColor(Content file)
    {
        foreach (var galleryButton in this.ScrollController.GetGalleryButtons())
        {
            galleryButton.SetButtonInteractable(true);
        }

        var selectedButton = this.ScrollController.GetGalleryButton(file.Index);
        selectedButton.SetButtonInteractable(false);
    }

    public override void OnListInit()
    {
        base.OnListInit();

        // Stops any setup still pending from an earlier initialisation, so two runs do not scroll
        // or resize against each other.
        if (_setupScrollComponentsCoroutine != null)
        {
            StopCoroutine(_setupScrollComponentsCoroutine);
        }

        _setupScrollComponentsCoroutine = StartCoroutine(WaitSetupScrollComponents());
    }

    public override void OnContentUnloaded(int index)
    {
        // A negative index has no button to reset, so it is ignored.
        if (index < 0)
        {
            return;
        }

        var galleryButton = this.ScrollController.GetGalleryButton(index);

        galleryButton.Reset();
    }

    public override void OnContentLoaded(Content loaded, Texture texture)
    {
        base.OnContentLoaded(loaded, texture);
        var index = loaded.Index;
        var galleryButton = ScrollController.GetGalleryButton(index);
        galleryButton.Setup(loaded);
        // Each loaded item's button routes clicks to OnItemClick. It is then scrolled through
        // FirstListScroll with the item's own index.
        galleryButton.AddListener(OnItemClick);

        FirstListScroll(index);
    }

    /// <summary>
    /// Messages are ignored by this controller.
    /// </summary>
    public override void OnMessageReceived(string msg)
    {
        
    }

    private IEnumerator WaitSetupScrollComponents()
    {
        SetupScrollComponents();
        // Waits one frame after resizing so layout can update before the initial scroll to
        // ScrollIndex.
        yield return null;
        FirstListScroll(ScrollIndex);
    }

    protected override View GetView()
    {
        return _view;
    }

    private void SetupScrollComponents()
    {
        // At most four rows show at once, each 32.5 units tall. For example, ListSize 10 gives 4
        // rows and minHeight 130, and ListSize 2 gives 2 rows and 65.
        var visibleItems = Mathf.Min(ListSize, 4);
        _layoutElement.minHeight = 32.5f * visibleItems;
        StartCoroutine(SetupScrollDelayed(visibleItems));
    }

    private IEnumerator SetupScrollDelayed(int visibleItems)
    {
        yield return null;
        // The grid gets dimensions (1, visibleItems) one frame after the height change. Buttons
        // are then reset, and the scrollable cache is rebuilt from the pool's view, pool size and
        // column values.
        GridViewChosen = new Vector2(1, visibleItems);
        ScrollController.ChangeGridDimensions(GridViewChosen, ListSize);
        ScrollController.ResetButtons();
        var vec = ScrollController.PooledGridLayoutGroup.ViewAndPoolSizeAndColumns;
        ScrollableList.InitCache(Vector2Int.zero, vec.x, vec.y);
    }
}
