/*
 * Drives a pooled, scrollable grid of gallery buttons. Scroll events become an item index, which
 * is passed to the owning list controller, used to refresh the pooled layout, and used to request
 * the next page near the end. Buttons are reused, so GetGalleryButton maps a content index to a
 * button by wrapping it around the pool size. The controller also fades a go-to-top button, lays
 * out placeholders (including a larger first one for big thumbnails), and computes thumbnail
 * texture sizes for an atlas.
 */
using System.Collections.Generic;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CustomScrollRect))]
public class ScrollController : MonoBehaviour, IInspectorPopulable
{
    [SerializeField, InspectorPopulated] private ListViewController listController;
    [SerializeField, InspectorPopulated] private List<GalleryButton> galleryButtons;
    [SerializeField, InspectorPopulated] private CustomScrollRect m_scrollRect;
    [SerializeField, InspectorPopulated] private PooledGridLayoutGroup pooledGridLayoutGroup;
    [SerializeField] private CustomButton goToTopBegin;
    [SerializeField, InspectorPopulated] private View goToTopBtnView;

    private List<int> ButtonsToSkip = new List<int>() { 1, 2, 3, 8, 9, 10, 11 };

    public CustomScrollRect ScrollRect => m_scrollRect;
    public PooledGridLayoutGroup PooledGridLayoutGroup => pooledGridLayoutGroup;

    public Vector2 GridViewSize => pooledGridLayoutGroup.constraintCount;

    private int lastScrollIndex = 0;

    public Transform contentParent;
    public GameObject contentPrefab;

    [Range(1, 100)]
    public int contentQuantity;

    private const float textureMultiplier = 1.5f;

    private void Awake()
    {
        // The layout group calls back with an index and an enable flag when it toggles a pooled
        // child. SetButtonActive maps that index to a pooled button.
        pooledGridLayoutGroup.OnEnableChild = SetButtonActive;
        m_scrollRect.onValueChanged.AddListener(value => OnScroll(value));
        if (goToTopBegin)
            goToTopBegin.onClick.AddListener(() => Scroll(0));
    }

    public void HideGoToTop()
    {
        if (goToTopBtnView)
            goToTopBtnView.HideInstantly();
    }

    public void EnableGoToBegin(bool enable)
    {
        // Checks the axis the scroll rect actually scrolls on. If the content fits, the go-to-top
        // button fades out whatever enable asks.
        var requiresScrolling = m_scrollRect.vertical ? m_scrollRect.vScrollingNeeded : m_scrollRect.hScrollingNeeded;
        if (goToTopBtnView)
        {
            if (requiresScrolling && m_scrollRect.gameObject.activeSelf)
                goToTopBtnView.Fade(enable, null);
            else
                goToTopBtnView.FadeOut(null);
        }
    }

    private void OnScroll(Vector2 values, bool forceValues = false)
    {
        int groupIndex = pooledGridLayoutGroup.GetGroupIndexByScrollValues(values);
        // Example: group 3 with a group size of 4 gives item 12.
        int itemIndex = groupIndex * pooledGridLayoutGroup.groupSize;

        EnableGoToBegin(pooledGridLayoutGroup.CheckGotoBeginVisibility(values));

        // The work below runs only when the item index changes, so scrolls inside one group only
        // update the go-to-top button. forceValues bypasses this check.
        if (itemIndex != lastScrollIndex || forceValues)
        {
            lastScrollIndex = itemIndex;
            listController.Scroll(itemIndex);
            pooledGridLayoutGroup.UpdatePoolItems(values);
            if (pooledGridLayoutGroup.CurrentGroupBelongsToLastGroups(groupIndex, listController.GetGroupsLeftToNextPage()))
                listController.RequestNextPage(null);
        }
    }

    public void Scroll(int index)
    {
        var scrollValues = pooledGridLayoutGroup.GetScrollValuesByElement(index);

        m_scrollRect.normalizedPosition = scrollValues;
        // Forced, so the list and pool refresh even when the target equals the last item, for
        // example Scroll(0) while already at item 0.
        OnScroll(scrollValues, true);
    }

    public void PopulateOnInspector()
    {
        m_scrollRect = InspectorUtils.GetFirstComponentInHierarchy<CustomScrollRect>(gameObject);
        listController = InspectorUtils.GetComponentInParent<ListViewController>(gameObject);
        pooledGridLayoutGroup = GetComponentInChildren<PooledGridLayoutGroup>(true);

        if (goToTopBegin)
        {
            goToTopBtnView = InspectorUtils.GetFirstComponentInHierarchy<View>(goToTopBegin);
        }
    }

    public void SetGalleryButtons(List<GalleryButton> _galleryButtons)
    {
        galleryButtons = _galleryButtons;

        int i = 0;
        foreach (var button in galleryButtons)
        {
            button.SetGalleryButton(i);
            i++;
        }
    }

    public void TestGridButtonsUVRectOnInspector()
    {
        var groupSize = 8;
        var totalElements = galleryButtons.Count;
        // The fixed group size of 8 applies to all buttons, and the explicit MainListButton type
        // in foreach makes the cast throw for any other button type.
        foreach (MainListButton button in galleryButtons)
        {
            button.SetupAtlas(groupSize, totalElements);
        }
    }
    public void ResetGridButtonsUVRectOnInspector()
    {
        foreach (MainListButton button in galleryButtons)
        {
            button.ResetGridButtonUvRect();
        }
    }

    public bool UsingMainGridButtons() {
        if (galleryButtons.Count == 0)
            return false;
        // Only the first button's type is checked.
        return galleryButtons[0] is MainListButton;
    }

    public void SetupButtonsForAtlas()
    {
        var poolSize = pooledGridLayoutGroup.GridViewAndPoolSize;
        int groupSize = poolSize.x;
        int totalElements = pooledGridLayoutGroup.ViewAndPoolSize.y;

        foreach (var button in galleryButtons)
        {
            button.SetupAtlas(groupSize, totalElements);
        }
    }

    public List<GalleryButton> GetGalleryButtons()
    {
        return galleryButtons;
    }

    public GalleryButton GetGalleryButton(int index)
    {
        // Example: with a pool of 24, content index 50 maps to button 2. A result past the end of
        // the button list returns null.
        int totalElements = pooledGridLayoutGroup.ViewAndPoolSize.y;
        // Get index from pool
        index %= totalElements;
        if (index < galleryButtons.Count)
            return galleryButtons[index];

        return null;
    }

    public void ResetButtons()
    {
        foreach (var button in galleryButtons)
        {
            button.Reset();
        }
    }

    void SetButtonActive(int index, bool enable)
    {
        GetGalleryButton(index).SetActive(enable);
    }

    public void SetButtonsActive(bool enable)
    {
        foreach (var button in galleryButtons)
        {
            button.SetActive(enable);
        }
    }

    public void SetPlaceholderButtons(bool isBigThumb = false)
    {
        int size = GetButtonsUsedQuantity();

        for (int i = 0; i < size; i++)
        {
            if (isBigThumb)
            {
                // ButtonsToSkip is ascending and i grows inside this loop, so whole runs are
                // skipped: i = 1 steps to 4, and i = 8 steps to 12. With a big thumbnail,
                // placeholders go to 0, 4, 5, 6, 7, 12 and onward.
                foreach (int btnIndex in ButtonsToSkip)
                {
                    if (btnIndex == i) i++;
                }
            }

            if (i < size && galleryButtons[i] != null)
            {
                // The first button gets a placeholder 4 cells wide and 2 tall only while the last
                // scroll index is 36 or less. Otherwise it gets a normal cell.
                if (isBigThumb && i == 0 && lastScrollIndex <= 36)
                {
                    galleryButtons[i].SetPlaceholder(new Vector2(4 * pooledGridLayoutGroup.cellSize.x,2 * pooledGridLayoutGroup.cellSize.y));
                }
                else
                {
                    galleryButtons[i].SetPlaceholder(pooledGridLayoutGroup.cellSize);
                }
            }
        }
    }

    public void ChangeGridDimensions(Vector2 gridViewSizeChosen, int quantity)
    {
        pooledGridLayoutGroup.totalElements = quantity;
        pooledGridLayoutGroup.constraintCount = gridViewSizeChosen;
        pooledGridLayoutGroup.UpdatePoolItems();
    }

    public void ResetGridDimensions()
    {
        // Clears the element count and assigns the grid shape its own value. Unlike
        // ChangeGridDimensions, no UpdatePoolItems call follows.
        pooledGridLayoutGroup.totalElements = 0;
        pooledGridLayoutGroup.constraintCount = pooledGridLayoutGroup.constraintCount;
    }

    public int GetButtonsUsedQuantity()
    {
        int poolSize = pooledGridLayoutGroup.ViewAndPoolSize.y;
        int buttonsQuantity = galleryButtons.Count;
        int totalElements = pooledGridLayoutGroup.totalElements;
        // Example: pool 24, 30 buttons and 100 elements give 24; with 10 elements the result is
        // 10.
        int count = Mathf.Min(poolSize, buttonsQuantity);

        // If we don't have enough elements to populate the pool, use only the amount needed of gallery buttons
        count = Mathf.Min(count, totalElements);

        return count;
    }
    public Vector2Int GetGridPoolSize()
    {
        int columns = Mathf.RoundToInt(GridViewSize.x);
        int rows = Mathf.RoundToInt(GridViewSize.y);

        // Rows are doubled, so a 4 by 3 view gives a pool of 4 columns and 6 rows.
        return new Vector2Int(columns, rows * 2);
    }

    public Vector2Int GetGridAtlasThumbnailSize(bool hasBigThumb = false)
    {
        // Set cell size by default
        var size = pooledGridLayoutGroup.cellSize;

        // If first button is ok, use its rect size
        var firstGalleryButton = GetGalleryButton(hasBigThumb ? 4 : 0);
        // With a big thumbnail, the sample is button 4 rather than 0. Its image rect replaces the
        // cell size only when both sides are positive.
        if (firstGalleryButton!= null && firstGalleryButton.GetImageRect() != null)
        {
            var currentThumbSize = firstGalleryButton.GetImageRect().rect.size;
            if(currentThumbSize.x > 0 && currentThumbSize.y > 0)
                size = currentThumbSize;
        }

        float aspectRatio = size.x / size.y;
        // The longer side is scaled by 1.5 and rounded up, and the other side follows the aspect
        // ratio. For example, 200x100 gives 300x150 and 100x200 gives 150x300. A square takes the
        // else branch.
        if (aspectRatio > 1)
        {
            var width = Mathf.CeilToInt(size.x * textureMultiplier);
            return new Vector2Int(width, Mathf.RoundToInt(width * (1 / aspectRatio)));
        }
        else
        {
            var height = Mathf.CeilToInt(size.y * textureMultiplier);
            return new Vector2Int(Mathf.RoundToInt(height * aspectRatio), height);
        }
    }
}
