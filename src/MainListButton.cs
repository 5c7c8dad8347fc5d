/*
 * Renders one cell of the main gallery grid. Setup picks a layout from the content type: images
 * and videos show a texture; cluster info, folders, servers and back entries show text and icons;
 * subcategories and stories show both; anything else is deactivated. SetupAtlas picks this cell's
 * sub-rectangle of a shared atlas texture from Index, and the hover coroutine zooms that
 * rectangle. The static metadata format and story play-icon settings are shared by all buttons and
 * read during Setup, so they must be set before it.
 */
using Models.Content.File.TexturedFile.Media.Image;
using Solutions.ContentManaging.Models;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainListButton : GalleryButton, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField, InspectorPopulated]
    private GridButtonImage _image;

    [SerializeField, InspectorPopulated]
    private GridButtonMetadata _metadata;

    [SerializeField, InspectorPopulated]
    private GridButtonIcon _icon;

    [SerializeField]
    private MainListResources _resources;

    /// <summary>
    /// Shared by every button. It is read only when a Story is set up, where it switches to the
    /// enlarged 4×2 layout with a play icon.
    /// </summary>
    private static bool _enableEventPlayIcon;
    public static bool EnableStoryPlayIcon
    {
        set { _enableEventPlayIcon = value; }
    }

    public static readonly Vector2 storyDefaultSize = new Vector2(89.6f, 91.3f);

    /// <summary>
    /// Reset sets this back to false and only Setup sets it to true, so cleared cells skip the
    /// hover zoom.
    /// </summary>
    private bool _canHover = false;

    private static VRGallery.MetadataFormat _metadataFormat;
    public static VRGallery.MetadataFormat MetadataFormat
    {
        set { _metadataFormat = value; }
    }

    /// <summary>
    /// Only one hover animation runs at a time, because enter and exit stop the running one before
    /// starting their own.
    /// </summary>
    private Coroutine _hoverCoroutine;

    /// <summary>
    /// Atlas rectangle computed by SetupAtlas. It is also the rest state that hovering out returns
    /// to.
    /// </summary>
    [SerializeField]
    private Rect _storedUv;

    /// <summary>
    /// Enlarged rectangle for Stories with the play icon. Hover uses it in place of _storedUv while
    /// _useOverrideUv is true.
    /// </summary>
    [SerializeField]
    private Rect overrideUv;
    private bool _useOverrideUv;

    /// <summary>
    /// Kept so that a Story's Setup can rerun SetupAtlas with the same grid shape.
    /// </summary>
    private int _row;
    private int _columns;

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        _image = GetComponentInChildren<GridButtonImage>(true);
        _metadata = GetComponentInChildren<GridButtonMetadata>(true);
        _icon = GetComponentInChildren<GridButtonIcon>(true);
    }

    public void ResetGridButtonUvRect()
    {
        _image.SetUV(0, 0, 1, 1);
    }

    /// <summary>
    /// Rows are the button count divided by columns, rounded up, and this cell's column and row
    /// come from Index. Example: with 10 buttons in 4 columns and Index 5 there are 3 rows; column
    /// 1 gives x 0.25 and w 0.25, and row 1 gives y ≈ 0.333 and h ≈ 0.333.
    /// </summary>
    public override void SetupAtlas(int columns, int totalButtons)
    {
        _row = Mathf.CeilToInt(totalButtons / (float) columns);
        _columns = columns;

        float x = (Index % columns) / (float)columns;
        float w = 1 / (float) columns;

        // A partial last row counts as a row, so fewer buttons than columns still make one.
        int currRowCount = Mathf.CeilToInt(totalButtons / (float) columns);

        int rowMultiplier = Mathf.FloorToInt((Index) / (float) columns);
        float y = rowMultiplier / (float) currRowCount;
        float h = 1 / (float)currRowCount;

        // Each edge is inset by 0.005 so that neighbouring atlas cells do not bleed in. The
        // example becomes x 0.255, y ≈ 0.338, width 0.24 and height ≈ 0.323.
        _storedUv.x = x + 0.005f;
        _storedUv.y = y + 0.005f;
        _storedUv.width = w - 0.01f;
        _storedUv.height = h - 0.01f;

        _image.SetUV(_storedUv);
    }

    public override void Reset()
    {
        base.Reset();
        _canHover = false;
        _image.Reset();
        _metadata.Reset();
        _icon.Reset();
    }

    public override void SetPlaceholder(Vector2 cellSize)
    {
        SetContainerSize(cellSize);
        _image.SetPlaceholder();
    }

    public override void Setup(Content file, Texture texture, Vector2 cellSize, Vector2 spacing, Vector2 gridFormat)
    {
        base.Setup(file);
        _image.SetColor(_resources.GridButtonColor);
        bool enableImage = false;
        bool enableMetadata = false;

        if (file is Image || file is VRGallery.Video)
        {
            // A corrupted file shows no texture and a 70% opaque black tint, and it ignores
            // raycasts.
            if (((File)file).IsCorrupted)
            {
                _image.SetTexture(null);
                _image.SetColor(new Color(0, 0, 0, 0.7f));
                _image.EnableRaycast(false);
            }
            else
                _image.SetTexture(texture);

            // Images and videos use the plain atlas rectangle, which clears any override left by a
            // previous Story on this button.
            _useOverrideUv = false;
            _image.SetUV(_storedUv);

            enableImage = true;

            _icon.SetIcon(file);
        }
        else if (file is VRGallery.ClusterInfo)
        {
            cellSize = GetClusterInfoSize(cellSize, spacing, gridFormat);

            VRGallery.ClusterInfo clusterInfo = file as VRGallery.ClusterInfo;
            string label = GetClusterInfoLabel(clusterInfo);

            // Without a location the label is centred. Otherwise it is laid out next to the
            // location icon.
            if (string.IsNullOrEmpty(clusterInfo.Location))
            {
                _metadata.SetMetadataCenter(label, 0.7f, TextAnchor.MiddleCenter);
            }
            else
            {
                _metadata.SetMetadataLocation(label, _resources.LocationIcon, 0.7f);
            }

            enableMetadata = true;
            _metadata.EnableRaycast(false);
        }
        else if (file is VRGallery.SubCategory)
        {
            enableMetadata = true;
            _metadata.SetMetadataCenter(file.DisplayName, 0, TextAnchor.MiddleCenter);

            VRGallery.SubCategory subCategory = file as VRGallery.SubCategory;

            if (subCategory.IsCorrupted)
            {
                _image.SetTexture(null);
                _image.SetColor(new Color(0, 0, 0, 0.7f));
                _image.EnableRaycast(false);
            }
            else
                _image.SetTexture(texture);

            enableImage = true;
        }
        else if (file is VRGallery.Story)
        {
            _image.SetTexture(texture);
            // _columns * _row divides back to the same row count as the last SetupAtlas call, so
            // this recomputes the same rectangle.
            SetupAtlas(_columns, _columns * _row);

            if (_enableEventPlayIcon)
            {
                cellSize = GetEventButtonSize(cellSize, spacing);

                _metadata.SetMetadataBottom(
                    GetEventMetadataText(file), 0, _resources.PlayFlat, TextAnchor.MiddleCenter);

                // The texture region is scaled by the same 4×2 as the cell, so the enlarged cell
                // shows a matching larger slice of the atlas that starts at this cell's corner.
                overrideUv = _storedUv;
                overrideUv.height *= 2;
                overrideUv.width *= 4;

                _image.SetUV(overrideUv);
                _useOverrideUv = true;
            }
            else
            {
                _useOverrideUv = false;
                _image.SetUV(_storedUv);

                _metadata.SetMetadataCenter(GetEventMetadataText(file), 0, TextAnchor.MiddleCenter);
            }
            enableMetadata = true;
            enableImage = true;
        }
        else if (file is VRGallery.Folder)
        {
            enableMetadata = true;
            _metadata.SetMetadataBottom(
                file.DisplayName, 0.7f, _resources.FolderUsbIcon, TextAnchor.MiddleCenter);
        }
        else if (file is VRGallery.Server)
        {
            enableMetadata = true;
            _metadata.SetMetadataBottom(
                file.DisplayName, 0.7f, _resources.FolderNetworkIcon, TextAnchor.MiddleCenter);
        }
        else if (file is VRGallery.Back)
        {
            _metadata.SetMetadataTop("< " + file.DisplayName, 0.7f, TextAnchor.MiddleLeft);
            _metadata.SetMetadataBottom(((VRGallery.Back)file).PrevCategory, 0.7f, null, TextAnchor.MiddleRight);
            
            enableMetadata = true;
        }
        else
            SetActive(false);

        SetContainerSize(cellSize);

        // Each child is switched on only if its branch set it, so parts left from earlier content
        // stay hidden.
        _image.gameObject.SetActive(enableImage);
        _metadata.gameObject.SetActive(enableMetadata);

        _canHover = true;

        // When the test controller's dirty flag is set, every graphic is marked dirty so that it
        // rebuilds.
        if(TestController.instance.testDirty)
        {
            _image.SetAllDirty();
            _metadata.SetAllDirty();
            _icon.SetAllDirty();
        }
    }

    public override void SetActive(bool enable)
    {
        base.SetActive(enable);

        if(enable)
        if (TestController.instance.testDirty)
        {
            _image.SetAllDirty();
            _metadata.SetAllDirty();
            _icon.SetAllDirty();
        }
    }

    #region Details Methods

    private void SetContainerSize(Vector2 size)
    {
        Container.sizeDelta = size;
    }

    private static Vector2 GetClusterInfoSize(Vector2 cellSize, Vector2 spacing, Vector2 gridFormat)
    {
        Vector2 newSize = cellSize;

        // Only an 8-wide grid widens cluster info to two cells plus the gap between them. A cell
        // of 100 with spacing 10 gives 210.
        if (gridFormat.x == 8f) // == 8 Wide
        {
            newSize.x = cellSize.x * 2 + spacing.x;
        }

        return newSize;
    }

    private string GetClusterInfoLabel(VRGallery.ClusterInfo clusterInfo)
    {
        string label = string.Empty;

        // None, or any format not listed here, leaves the label empty.
        switch (_metadataFormat)
        {
            case VRGallery.MetadataFormat.DateWithLocation:
                label = clusterInfo.DateTakenInString + "\n" + clusterInfo.Location;
                break;

            case VRGallery.MetadataFormat.TitleWithDate:
                label = clusterInfo.DisplayName + "\n" + clusterInfo.DateTakenInString;
                break;

            case VRGallery.MetadataFormat.None:
                break;
        }

        return label;
    }

    /// <summary>
    /// The file must be a Story. If start and end times are equal, one time is shown; otherwise the
    /// range is shown as "start - end" on the line under the name.
    /// </summary>
    private static string GetEventMetadataText(Content file)
    {
        VRGallery.Story vrEvent = file as VRGallery.Story;
        string time = vrEvent.StartTime;
        if (vrEvent.StartTime != vrEvent.EndTime)
            time += " - " + vrEvent.EndTime;

        return string.Format("{0}\n{1}", file.DisplayName, time);
    }

    /// <summary>
    /// The size spans 4 columns and 2 rows plus the gaps between them. A cell of (100, 80) with
    /// spacing (10, 10) gives (430, 170).
    /// </summary>
    public static Vector2 GetEventButtonSize(Vector2 cellSize, Vector2 spacing)
    {
        Vector2 split = new Vector2(4, 2);
        var eventSize = cellSize;
        eventSize.x = cellSize.x * split.x + spacing.x * (split.x - 1);
        eventSize.y = cellSize.y * split.y + spacing.y * (split.y - 1);

        return eventSize;
    }


    #endregion

    #region Hover UI

    /// <summary>
    /// Moves from the current UV to the target in about 0.1 seconds, starting from wherever an
    /// interrupted animation stopped. Hovering in shrinks the rest rectangle by 5% on each side:
    /// width 0.24 becomes 0.216 and x moves in by 0.012.
    /// </summary>
    IEnumerator Hover(bool hoverIn)
    {
        if (!_canHover)
            yield break;

        var uv = _image.GetUV();
        Rect final = uv;

        var currentUv = _useOverrideUv ? overrideUv : _storedUv;

        if (hoverIn)
        {
            final.x = currentUv.x + (currentUv.width * 0.05f);
            final.y = currentUv.y + (currentUv.height * 0.05f);
            final.width = currentUv.width - (currentUv.width * 0.1f);
            final.height = currentUv.height - (currentUv.height * 0.1f);
        }
        else
        {
            final = currentUv;
        }

        // lerp can pass 1 on the last frame, but Mathf.Lerp clamps it, so the exact target
        // rectangle is reached.
        float lerp = 0;
        do
        {
            lerp += Time.deltaTime / 0.1f;
            _image.SetUV(Mathf.Lerp(uv.x, final.x, lerp), Mathf.Lerp(uv.y, final.y, lerp), Mathf.Lerp(uv.width, final.width, lerp), Mathf.Lerp(uv.height, final.height, lerp));
            yield return null;
        }
        while (lerp < 1);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (_hoverCoroutine != null)
        {
            StopCoroutine(_hoverCoroutine);
            _hoverCoroutine = null;
        }

        _hoverCoroutine = StartCoroutine(Hover(true));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_hoverCoroutine != null)
        {
            StopCoroutine(_hoverCoroutine);
            _hoverCoroutine = null;
        }

        _hoverCoroutine = StartCoroutine(Hover(false));
    }

    #endregion
}
