/*
 * Base class for scrolling thumbnail lists. SetContentList takes a content provider, picks a cloud
 * or local texture loader for it, and starts the ScrollableList. The ScrollableList then calls
 * back through the IListService methods as the list initializes, resizes, loads or unloads
 * content, and receives messages. Scrolling stays locked from SetContentList until
 * FirstListScroll, which moves to a pending initial file or to a given index. A static registry of
 * running lists lets RecreateAllLists rebuild every list from its current provider, grid and
 * scroll index, and an optional callback is told of each loaded item, or of null for an empty
 * list.
 */
using System;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

using Solutions.Platforms;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using System.Collections.Generic;

public abstract class ListViewController : ViewController, IListService, IInspectorPopulable
{
    /// <summary>
    /// Keeps values that were serialized under the old field name when existing scenes and prefabs
    /// are loaded.
    /// </summary>
    [FormerlySerializedAs("_scrollableList")] [SerializeField]
    protected internal ScrollableList ScrollableList;

    [SerializeField]
    [InspectorPopulated]
    private ScrollController _scrollController;

    protected VRGallery.ScrollInfo[] scrollInfoList;
    protected int ListSize, ListContentSize;
    /// <summary>
    /// Shared by all instances; SetContentList adds a controller, and the base DestroyList removes
    /// it.
    /// </summary>
    static readonly List<ListViewController> RunningLists = new List<ListViewController>();

    UnityAction<Content> _currentFileLoadCallback;
    File _initialContent;
    /// <summary>
    /// Gates every call of the current-file load callback, including the null calls for empty
    /// lists.
    /// </summary>
    bool _notifyCurrentFileLoad = true;
    int groupsLeftToNextPage = 3;
    /// <summary>
    /// Starts locked, so Scroll calls are ignored until FirstListScroll unlocks it.
    /// </summary>
    bool scrollLocked = true;

    protected ListViewController() {}

    #region Runtime Variables

    public IContentProvider CurrentProvider { get; private set; }
    public UnityAction OnRecreate { private get; set; }
    public Vector2 GridViewChosen { get; protected set; }
    public int ScrollIndex { get; protected set; }
    public ScrollController ScrollController { get { return _scrollController; } }
    public VRGallery.ScrollInfo[] ScrollInfoList { get { return scrollInfoList; } }

    #endregion

    public int GetGroupsLeftToNextPage()
    {
        return groupsLeftToNextPage;
    }

    public virtual void PopulateOnInspector()
    {
        _scrollController = GetComponentInChildren<ScrollController>(true);
    }

    public void SetCurrentLoadDelegate(UnityAction<Content> callback)
    {
        _currentFileLoadCallback = callback;
    }

    public void EnableCurrentFileLoadDelegate()
    {
        // The double negation uses Unity's object-to-bool conversion, which is false for destroyed
        // components as well as for null ones.
        if(!!_scrollController && !!_scrollController.PooledGridLayoutGroup)
        {
            // Collapses the grid to a single element and resizes its rect before notifications
            // resume.
            _scrollController.PooledGridLayoutGroup.totalElements = 1;
            _scrollController.PooledGridLayoutGroup.UpdateRectTransformSize();
        }
        _notifyCurrentFileLoad = true;
    }

    public void DisableCurrentFileLoadDelegate()
    {
        _notifyCurrentFileLoad = false;
    }

    public virtual void DestroyList()
    {
        ScrollableList.Destroy();
        RemoveFromRunningLists(this);
    }

    public virtual void OnItemClick(Content file)
    {
    }

    #region List Control

    public void SetContentList(IContentProvider provider, Vector2 forceGridChosen = default(Vector2), int scrollIndex = 0)
    {
        // Scrolling stays locked until the new list finishes setup and FirstListScroll runs.
        scrollLocked = true;
        if (ScrollController != null)
        {
            ResetScrollComponents();
        }

        CurrentProvider = provider;
        // A default (0, 0) grid leaves the choice to subclasses; MainListController then picks one
        // from the content size.
        GridViewChosen = forceGridChosen;
        ScrollIndex = scrollIndex;

        // Adding a controller that is already registered does nothing, so setting new content
        // never registers it twice.
        AddToRunningLists(this);

        ITextureLoader textureLoader = CreateTextureLoader(provider.GetProviderType());
        ScrollableList.Init(this, provider, textureLoader);
    }

    private static ITextureLoader CreateTextureLoader(ProviderType providerType)
    {
        // Cloud-backed provider types get a CloudTextureLoader, and every other type gets a
        // LocalTextureLoader.
        bool isDeviceCaptureProvider =
            providerType == ProviderType.GooglePhotosVideoList ||
            providerType == ProviderType.FacebookCaptureProvider ||
            providerType == ProviderType.GooglePhotosMainList ||
            providerType == ProviderType.GoogleDriveCaptureProvider ||
            providerType == ProviderType.FacebookCaptureProviderPage ||
            providerType == ProviderType.FacebookCaptureProviderTimeline ||
            providerType == ProviderType.OneDriveCaptureProvider ||
            providerType == ProviderType.GooglePhotosViewerList;

        if (isDeviceCaptureProvider)
        {
            bool isMultiAccount = providerType == ProviderType.GoogleDriveCaptureProvider ||
                                  providerType == ProviderType.OneDriveCaptureProvider;

            // The flag is false only for the Google Drive and OneDrive providers, and true for the
            // other cloud providers.
            return new Platforms.Android.CloudTextureLoader(!isMultiAccount);
        }

        // The loader's flag is true only for story content.
        return new Platforms.Android.LocalTextureLoader(providerType == ProviderType.StoryContent);
    }

    public virtual void Scroll(int index)
    {
        if(scrollLocked) { return; }

        ScrollIndex = index;
        ScrollableList.Scroll(index);
    }

    public virtual int GetListSize()
    {
        return ScrollableList.GetContentSize();
    }

    public int GetContentSize()
    {
        return ScrollableList.GetSize();
    }

    public int GetScrollInfoSize()
    {
        return scrollInfoList != null ? scrollInfoList.Length : 0;
    }

    public string[] GetScrollInfoFromValue(float value)
    {
        if(ScrollableList == null) { return null; }

        string[] scrollInfoTexts = new string[2];
        int scrollInfoIndex = 0;

        bool sucess = false;
        // Picks the first entry whose NormalizedSize is at least value, or the last entry when
        // there is none. With sizes 0.3, 0.7 and 1.0, a value of 0.5 gives entry 1, and 1.2 gives
        // entry 2.
        for (scrollInfoIndex = 0; scrollInfoIndex < scrollInfoList.Length; scrollInfoIndex++)
        {
            if(value <= scrollInfoList[scrollInfoIndex].NormalizedSize)
            {
                sucess = true;
                break;
            }
        }

        if (!sucess)
        {
            scrollInfoIndex = scrollInfoList.Length - 1;
        }

        scrollInfoTexts[0] = scrollInfoList[scrollInfoIndex].ScrollAreaTitle;
        scrollInfoTexts[1] = scrollInfoList[scrollInfoIndex].StartDate;
        return scrollInfoTexts;
    }

    public virtual void RecreateList()
    {
        // Reuses the current provider, grid and scroll index, so the list is rebuilt at the same
        // place before OnRecreate runs.
        SetContentList(CurrentProvider, GridViewChosen, ScrollIndex);
        if (OnRecreate != null)
        {
            OnRecreate();
        }
    }

    public ProviderType GetProviderType()
    {
        return ScrollableList.GetProviderType();
    }

    /// <summary>
    /// Forwards search to client's list to find index of file in list.
    /// </summary>
    public void FindIndex(File file, UnityAction<int> indexFoundCallback)
    {
        ScrollableList.FindIndex(file, indexFoundCallback);
    }

    #endregion

    protected void NotifyNoContent()
    {
        if(_notifyCurrentFileLoad && _currentFileLoadCallback != null)
        {
            _currentFileLoadCallback(null);
        }
    }

    public void SetInitialContentToScroll(File content)
    {
        _initialContent = content;
    }

    public void FirstListScroll(int index)
    {
        // Scrolling is unlocked first, so the Scroll calls below are not ignored.
        scrollLocked = false;

        if(_initialContent != null)
        {
            // The index arrives through a callback. The pending file is cleared first, so it is
            // searched for only once. The index then goes through TransformIndex, and on to the
            // ScrollController when there is one, or to Scroll otherwise.
            FindIndex(_initialContent, firstIndex =>
            {
                _initialContent = null;
                firstIndex = TransformIndex(firstIndex);

                if(ScrollController)
                {
                    ScrollController.Scroll(firstIndex);
                    return;
                }

                Scroll(firstIndex);
            });
        }
        else
        {
            if(ScrollController)
            {
                ScrollController.Scroll(index);
                return;
            }

            Scroll(index);
        }
    }

    /// <summary>
    /// By default the found index is kept unchanged; subclasses can adjust where the first scroll
    /// lands.
    /// </summary>
    protected virtual int TransformIndex(int firstIndex)
    {
        return firstIndex;
    }

    #region IListService

    public virtual void OnContentLoaded(Content content, Texture texture)
    {
        if (_notifyCurrentFileLoad && _currentFileLoadCallback != null)
        {
            _currentFileLoadCallback(content);
        }
    }

    public virtual void OnContentUnloaded(int index)
    {
    }

    public virtual void OnSizeChanged()
    {
        ListSize = ScrollableList.GetSize();
        ListContentSize = ScrollableList.GetContentSize();

        // An empty list reports null to the load callback, when one is set, so waiters stop.
        if(_notifyCurrentFileLoad && _currentFileLoadCallback != null && ListSize <= 0)
        {
            _currentFileLoadCallback(null);
        }
    }

    public virtual void OnListInit()
    {
        // Caches both sizes for subclasses, then reports an empty list the same way OnSizeChanged
        // does.
        ListSize = ScrollableList.GetSize();
        ListContentSize = ScrollableList.GetContentSize();

        if(_notifyCurrentFileLoad && _currentFileLoadCallback != null && ListSize <= 0)
        {
            _currentFileLoadCallback(null);
        }
    }

    public void OnScrollInfoLoaded()
    {
        // Copies the provider's scroll sections into a new array, casting each one to the
        // gallery's ScrollInfo type.
        var scrollSubCategoryList = ScrollableList.GetScrollInfoList();
        scrollInfoList = new VRGallery.ScrollInfo[scrollSubCategoryList.Length];

        for (int i = 0; i < scrollSubCategoryList.Length; i++)
        {
            scrollInfoList[i] = (VRGallery.ScrollInfo) scrollSubCategoryList[i];
        }
    }

    public virtual void OnMessageReceived(string msg)
    {
    }

    #endregion

    public virtual void ResetScrollComponents()
    {
        _scrollController.ResetButtons();
        _scrollController.SetButtonsActive(false);
    }

    #region Private Methods

    private static void AddToRunningLists(ListViewController listController)
    {
        if(RunningLists.Contains(listController)) { return; }
        RunningLists.Add(listController);
    }

    private static void RemoveFromRunningLists(ListViewController listController)
    {
        RunningLists.Remove(listController);
    }

    public static void RecreateAllLists()
    {
        // Each recreation reuses its controller's provider, grid and scroll index; controllers
        // that are already registered are not added again.
        foreach (var listController in RunningLists)
        {
            listController.RecreateList();
        }
    }

    public virtual void SetSelected(int position)
    {
        // Publishes the item at position through GridList and flags a side-list click.
        GridList.SideListSelectedFile = ScrollableList.GetItemAtPosition(position);
        GridList.SideListButtonClicked = true;
    }

    public void RequestNextPage(UnityAction callback = null)
    {
        // Pages load only for dynamic providers other than the Google Photos album list, and only
        // while the internet is available; GridList then shows its loading indicator.
        if(CurrentProvider is IDynamicContentProvider && !(CurrentProvider is Platforms.Generic.GooglePhotosAlbumListProvider) && Solutions.Platforms.PlatformService.IsInternetAvailable())
        {
            ScrollableList.RequestNextPage(callback);
            GridList.ShowLoading = true;
        }
    }

    #endregion
}
