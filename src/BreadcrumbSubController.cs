/*
 * Builds the breadcrumb bar for the current folder path, under either the media-server root or the
 * OTG root. Setup splits the folder's path into segments, creates one breadcrumb per segment with
 * separators between them, keeps the resulting folders in _fileList, and scrolls the bar to its
 * right end. Clicking a breadcrumb, or calling NavigateUp, selects that folder through GridList's
 * static fields. SetupBreadcrumb must run first, because it sets the root path and display name
 * that Setup relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solutions.ContentManaging.Models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Path = System.IO.Path;

public class BreadcrumbSubController : ViewController
{
    [SerializeField]
    private View _view;

    [SerializeField]
    private CustomScrollRect _scrollRect;

    [Header("Path")]
    private List<VRGallery.Folder> _fileList = new List<VRGallery.Folder>();
    private string _mediaServerDisplayName;

    [HideInInspector]
    private string _initialPath;
    [HideInInspector]
    private string _initialPathDisplayed;

    [Header("General")]
    [SerializeField]
    private Transform _content;

    [SerializeField]
    private GameObject _breadcrumbPrefab;
    [SerializeField]
    private GameObject _separatorPrefab;

    private Coroutine _positionUpdater;

    private void Awake()
    {
        _mediaServerDisplayName = I18N.Get("menu_storage_network_media_servers");
    }

    public void SetupBreadcrumb(BreadcrumbType type)
    {
        VRGallery.Folder folder = new VRGallery.Folder();

        ClearBreadcrumb();

        switch (type)
        {
            case BreadcrumbType.MediaServer:
                // The same string serves as both the stored root and the folder data, so Setup can
                // find it in paths and swap in the localized display name.
                _initialPath = "MediaServerXROOTY1Z";
                _initialPathDisplayed = _mediaServerDisplayName;
                folder.Data = "MediaServerXROOTY1Z";
                break;
            default:
            {
                _initialPath = OTGService.otgRoot;
                _initialPathDisplayed = "Root";
                folder.Data = OTGService.otgRoot;
                break;
            }
        }

        Setup(folder, type);
    }


    /// <summary>
    /// Ancestors reuse folders from the previous _fileList at the same depth, or an empty Folder
    /// past its end; only the last segment is built from file. Example with separator '/': data
    /// 'MediaServerXROOTY1Z/A/B' becomes the display name followed by '/A/B', giving three parts
    /// and DirectoryLevel 2. The paths built are root, root/A and root/A/B, and the last breadcrumb
    /// is named 'B' with the full raw path as its Data.
    /// </summary>
    public void Setup(File file, BreadcrumbType type)
    {
        List<VRGallery.Folder> tempList = new List<VRGallery.Folder>();

        // Only the created objects are removed here; _fileList is kept so that ancestors can be
        // reused below.
        CleanNewPath();

        if (file == null)
        {
            Debug.LogError("BreadcrumbFile is null");
            return;
        } else if (file.Data == null)
        {
            Debug.LogError("file.Data is null");
            return;
        }

        string breadcrumbPath = file.Data;

        breadcrumbPath = breadcrumbPath.Replace(_initialPath, _initialPathDisplayed);

        // Splitting uses the platform's separator, so paths must be written with that separator.
        string[] breadcrumbPathParts = breadcrumbPath.Split(Path.DirectorySeparatorChar);
        int breadcrumbsCount = breadcrumbPathParts.Length;
        GridList.DirectoryLevel = breadcrumbsCount - 1;

        string currentPath = string.Empty;

        // Create directory breadcrumbs
        for (int cnt = 0; cnt < breadcrumbsCount; cnt++)
        {
            string prefix    = cnt > 0 ? $"{Path.DirectorySeparatorChar}" : string.Empty;
            // Segment 0 always uses the raw root, so the built paths match the original data and
            // not the display name.
            string directory = cnt == 0 ? _initialPath : breadcrumbPathParts[cnt];

            currentPath += $"{prefix}{directory}";

            bool isLastBreadcrumb = true;

            VRGallery.Folder breadCrumbFolder = new VRGallery.Folder();

            if (cnt < breadcrumbsCount - 1)
            {
                isLastBreadcrumb = false;
                if (cnt < _fileList.Count)
                {
                    breadCrumbFolder = _fileList[cnt];
                }
            }
            else
            {
                string directoryDisplayed = cnt == 0 ? _initialPathDisplayed : directory;

                breadCrumbFolder.DisplayName = GetReducedName(directoryDisplayed);
                breadCrumbFolder.Data = currentPath;

                if (type == BreadcrumbType.MediaServer)
                {
                    breadCrumbFolder.BucketId = file.BucketId;
                    breadCrumbFolder.ContentId = file.ContentId;
                }
            }

            tempList.Add(breadCrumbFolder);
            SetBreadcrumb(isLastBreadcrumb, breadCrumbFolder);
        }

        if (_positionUpdater != null)
        {
            StopCoroutine(_positionUpdater);
        }

        // Any running scroll is stopped first, so only one coroutine drives the position.
        _positionUpdater = StartCoroutine(ScrollToRight());
        _fileList = tempList;
    }

    private IEnumerator ScrollToRight()
    {
        float lerp = 0.0f;

        // Forces a layout pass so the new breadcrumbs count in the content width before the start
        // position is read.
        Canvas.ForceUpdateCanvases();

        float startValue = _scrollRect.horizontalNormalizedPosition;

        do
        {
            // Dividing by 0.1 makes the scroll take about 0.1 s. At 60 fps, lerp grows by about
            // 0.17 per frame and finishes after six frames.
            lerp += Time.deltaTime / 0.1f;

            _scrollRect.horizontalNormalizedPosition = Mathf.Lerp(startValue, 1, lerp);

            yield return null;

        } while(lerp < 1.0f);

        _positionUpdater = null;
    }

    private void CleanNewPath()
    {
        foreach (Transform child in _content)
        {
            Destroy(child.gameObject);
        }
    }

    public void ClearBreadcrumb()
    {
        _fileList.Clear();
        CleanNewPath();
    }

    private void SetBreadcrumb(bool isLastBreadcrumb, Content file)
    {
        var breadcrumbGO = Instantiate(_breadcrumbPrefab, _content);

        Breadcrumb breadcrumb = breadcrumbGO.GetComponent<Breadcrumb>();
        breadcrumb.Setup(file);

        SetBreadcrumbSelected(breadcrumb, isLastBreadcrumb);

        if (!isLastBreadcrumb)
        {
            Instantiate(_separatorPrefab, _content);
        }
    }

    private void SetBreadcrumbSelected(Breadcrumb breadcrumb, bool isLastBreadcrumb)
    {
        //Breadcrumb: handle colors and clicks
        breadcrumb.button.interactable = !isLastBreadcrumb;
    }

    private static string GetReducedName(string name) {
        // Names longer than 13 characters are cut to 13 plus an ellipsis; for example,
        // 'HolidayPhotosFolder' becomes 'HolidayPhotos...'.
        if (name.Length > 13) 
            name = name.Substring(0, 13) + "...";
        return name;
    }

	public void NavigateUp()
	{
        // Selects the parent, which is the second-to-last entry. It needs at least two
        // breadcrumbs, or the index is out of range.
        BreadcrumbClick(_fileList[_fileList.Count - 2]);
	}

    public static void BreadcrumbClick(Content file)
    {
        GridList.MainListSelectedFile = file;
        GridList.MainListButtonClicked = true;
    }

    protected override View GetView()
    {
        return _view;
    }
}
