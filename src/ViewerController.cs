/*
 * Drives the media viewer canvas. Each entry point first clears the previous file's state in
 * PrepareViewer, then applies a layout (flat, panorama, 180, 360, surround or story). A layout
 * sets the CurvedUI shape, the canvas size, viewer2D's size, UV rect and material crop option, and
 * sometimes its depth. SetupViewMode maps every view mode to one of these layouts. Sizes are
 * shared with the static Zoom, Viewer and Player fields. Aspect-ratio stretching, subtitle
 * placement and story-title fading adjust a layout after it is set up.
 */
using System.Collections;
using System.Linq;
using Solutions.ContentManaging.Models;
using Solutions.InspectorPopulable;
using Solutions.MediaPlayer;
using UnityEngine;
using UnityEngine.UI;
using Solutions.VRBasics.Scripts.Extensions;
using CurvedUI;

public class ViewerController : ViewController, IInspectorPopulable
{
    [SerializeField] private RawImage storyFXImage;
    [SerializeField] private RawImage subtitleImage;
    [SerializeField] private Image corruptedicon;
    [SerializeField] private Sprite corruptedImageIcon;
    [SerializeField] private Text storyMetaData;
    [SerializeField] private StoryTitleView storyTitleView;
    [SerializeField] private Sprite corruptedVideoIcon;
    private Color lastTargetColor = Color.black;
    [SerializeField] private ViewerView _view;
    [SerializeField] private static Texture2D lastTextureCreated;
    private Vector3 startScale;
    /// <summary>
    /// The wait object is cached and reused by every fade coroutine, so a story title fades out 5
    /// seconds after SetupStoryText.
    /// </summary>
    private readonly WaitForSeconds fadeOutStoryTitleWaitTime = new WaitForSeconds(5f);
    private VRGallery.Alignment alignment;

    [SerializeField] private Viewer2DController viewer2D;
    [SerializeField] private GameObject background180;
    [SerializeField] private RawImage surroundImage;
    private TexturedFile currentFile;
    [SerializeField] private Canvas canvas;
    [SerializeField] private CurvedUISettings curvedUi;
    private Vector3[] predominantColors;
    /// <summary>
    /// This stays null until SetupViewMode runs for the current file, so SetupAspectRatio only
    /// stretches a 3D layout that was chosen explicitly.
    /// </summary>
    private VRGallery.ViewMode? currentViewMode;
    private Texture currentTexture;
    /// <summary>
    /// This is the flat-layout size; SetAspectRatioToNormal and CloseViewer restore viewer2D to it.
    /// </summary>
    private Vector2 viewer2DInitialSize;
    private int orientation;
    private static RenderTexture thumbnailTexture;
    /// <summary>
    /// The handle is kept so a new story restarts the timer instead of letting an older fade hide
    /// the new title early.
    /// </summary>
    private Coroutine fadeOutStoryTitleCoroutine;

    public ViewerView View { get { return _view; } }

    public void PopulateOnInspector()
    {
        _view = GetComponentInChildren<ViewerView>(true);
        viewer2D = GetComponentInChildren<Viewer2DController>(true);
        // The surround image is found by GameObject name; if no child RawImage is named
        // SurroundView, this is null.
        surroundImage = GetComponentsInChildren<RawImage>(true).FirstOrDefault(o => o.name == "SurroundView");
        curvedUi = GetComponentInChildren<CurvedUISettings>(true);
    }

    private void Awake()
    {
        // This is the subtitle's base scale, which SetSubtitleImageZoom multiplies by
        // Zoom.ZoomAmount.
        startScale = subtitleImage.transform.localScale;
        // One shared 300x150 render texture that 360 content is blitted into for the angle
        // thumbnails. It is static, so every instance writes to the same texture; an earlier
        // instance's texture is released before it is replaced.
        if (thumbnailTexture != null) thumbnailTexture.Release();
        thumbnailTexture = new CustomRenderTexture(300, 150);
        thumbnailTexture.Create();
    }

    public void SetupStoryImage(TexturedFile file, Texture texture, bool startAnimation = true, bool resetZoom = true)
    {
        PrepareViewer(file, texture);
        // viewer2D's current SizeDelta is reused as the target, so the story image keeps the
        // previous frame and SetupStoryImageUv crops it to that frame's aspect.
        SetupViewer2D(texture, 0, viewer2D.SizeDelta, resetZoom);
        SetupStoryImageUv(texture, 0);

        if (startAnimation)
        {
            viewer2D.AnimateTextureUv();
        }
    }

    /// <summary>
    /// Here the caller picks the mode; the private overload below infers the layout from the file
    /// type through ApplySefFileType.
    /// </summary>
    public void SetupViewer(TexturedFile file, Texture texture, VRGallery.ViewMode viewMode)
    {
        PrepareViewer(file, texture);
        SetupViewMode(viewMode);
    }

    private void SetupViewer(TexturedFile file, Texture texture)
    {
        PrepareViewer(file, texture);
        ApplySefFileType(file, texture);
    }

    /// <summary>
    /// Every setup path calls this first. It records the file and texture that SetupViewMode later
    /// reuses, and puts the canvas and viewer2D back to zero position and rotation. It also sets
    /// Viewer.TextureSize from the raw texture pixels; a later SetupViewer2D with resetZoom
    /// replaces that with the display size.
    /// </summary>
    private void PrepareViewer(TexturedFile file, Texture texture)
    {
        // Clearing this keeps SetupAspectRatio from acting on the previous file's 3D mode.
        currentViewMode = null;
        currentTexture = texture;
        var textureTemp = RenderTexture.GetTemporary(texture.width, texture.height);
        currentFile = file;
        ResetSurroundParameters();
        canvas.gameObject.SetActive(true);
        _view.FadeIn();
        corruptedicon.enabled = false;
        RepositionViewer(Vector3.zero);
        RotateViewer(Vector3.zero);
        SetImageRotationToNormal();
        Viewer.TextureSize = new Vector2(texture.width, texture.height);
        Graphics.Blit(texture, textureTemp);
        RenderTexture.ReleaseTemporary(textureTemp);
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException when content is not a VRGallery.Media. Both
    /// 360 files and surround images take the 360 sphere layout here, not SetupSurroundViewer.
    /// </summary>
    private void ApplySefFileType(TexturedFile content, Texture texture)
    {
        var file = (VRGallery.Media)content;
        if (file.Is360 || file is Models.Content.File.TexturedFile.Media.Image.SurroundImage)
        {
            SetupViewer360(content, texture);
        }
        else if (file is Models.Content.File.TexturedFile.Media.Image.PanoramaImage)
        {
            SetupPanoramicViewer(file, texture);
        }
        else
        {
            SetupViewer2D(file, texture);
        }
    }

    public void ResetViewerPosition()
    {
        RotateViewer(Vector3.zero);
        // The parent is re-centred in x and y but keeps its depth.
        viewer2D.transform.parent.localPosition = new Vector3(0f, 0f, viewer2D.transform.parent.localPosition.z);
    }

    public void ResetViewer2D()
    {
        viewer2D.Reset();
        viewer2D.gameObject.SetActive(false);
    }

    /// <summary>
    /// Full teardown. The canvas stays active and faded in, but all content images are hidden and
    /// the canvas returns to the expanded cylinder. currentFile and currentTexture are cleared, so
    /// a Setup call must come before SetupViewMode is used again.
    /// </summary>
    public void ResetViewer()
    {
        SetImageRotationToNormal();
        RepositionViewer(Vector3.zero);
        RotateViewer(Vector3.zero);
        canvas.gameObject.SetActive(true);
        _view.FadeIn();
        ResetViewer2D();
        ResetViewerPosition();
        ResetViewerMaterial();
        ResetSurroundParameters();
        currentTexture = null;
        storyFXImage.gameObject.SetActive(false);
        surroundImage.gameObject.SetActive(false);
        background180.SetActive(false);
        SetSubtitleImageActive(false);
        currentFile = null;
        curvedUi.Shape = CurvedUISettings.CurvedUIShape.CYLINDER;
        SetCanvasSize(VRGallery.CanvasSize.Expanded);
        orientation = 0;
        corruptedicon.enabled = false;
    }

    public void ResetViewerMaterial()
    {
        // Option 0 is the one the mono modes use; SetupViewMode sets 1 for side-by-side and 2 for
        // top-bottom.
        viewer2D.SetMaterialProperty("_CropOption", 0);
    }

    public void ShowCorruptedIcon(Content file)
    {
        // Image files get the image icon; any other content gets the video icon.
        corruptedicon.sprite = file is Models.Content.File.TexturedFile.Media.Image.Image ? corruptedImageIcon : corruptedVideoIcon;
        corruptedicon.enabled = true;
    }

    /// <summary>
    /// The flat layout scales the longer side to 900. For example, 3000x2000 gives a factor of 0.3,
    /// so the size is 900x600. That size becomes viewer2DInitialSize, the baseline that aspect
    /// resets return to.
    /// </summary>
    private void SetupViewer2D(TexturedFile file, Texture texture)
    {
        curvedUi.Shape = CurvedUISettings.CurvedUIShape.CYLINDER;
        SetCanvasSize(VRGallery.CanvasSize.Expanded);
        var limitedSize = CalculateLimited2DSize(texture.width, texture.height);
        viewer2DInitialSize = limitedSize;
        SetupViewer2D(texture, 0, limitedSize);
        SetupDefaultImageUv();
    }

    private void SetupPanoramicViewer(TexturedFile file, Texture texture)
    {
        // Panoramas taller than wide get a vertical cylinder on a portrait canvas.
        if (texture.height > texture.width)
        {
            curvedUi.Shape = CurvedUISettings.CurvedUIShape.CYLINDER_VERTICAL;
            SetCanvasSize(VRGallery.CanvasSize.Portrait);
        }
        else
        {
            curvedUi.Shape = CurvedUISettings.CurvedUIShape.CYLINDER;
            SetCanvasSize(VRGallery.CanvasSize.Landscape);
        }
        var size = new Vector2(texture.width, texture.height);
        // If the width is over 2000 or the height is at least 2000, the longer side is scaled to
        // 2000; smaller panoramas keep their pixel size. For example, 8000x1000 gives a factor of
        // 0.25, so the size is 2000x250.
        if (size.x > 2000 || size.y >= 2000)
        {
            size = CalculateLimited2DSize((int)size.x, (int)size.y, 2000);
        }
        SetupViewer2D(texture, 0, size);
        SetupDefaultImageUv();
    }

    /// <summary>
    /// The width is fixed at 2400, and the height is 2400 × height/width × factor3d, capped at
    /// 2400. SideBySide180 passes 2 and TopBottom180 passes 0.5. For example, a 3840x1920
    /// side-by-side texture gives 0.5 × 2 = 1, so the size is 2400x2400.
    /// </summary>
    private void SetupViewer180(TexturedFile file, Texture texture, float factor3d = 1.0f)
    {
        curvedUi.Shape = CurvedUISettings.CurvedUIShape.SPHERE;
        SetCanvasSize(VRGallery.CanvasSize.Landscape);
        // With Texture null, SetupViewer2D takes its reset branch and assigns the texture and size
        // at once, instead of cross-fading and tweening from the previous image.
        viewer2D.Texture = null;
        var factor = texture.height / (float)texture.width * factor3d;
        var sizeDelta = new Vector2(2400, Mathf.RoundToInt(Mathf.Min(2400 * factor, 2400)));
        SetupViewer2D(texture, 0, sizeDelta);
        SetupDefaultImageUv();
        background180.SetActive(true);
    }

    private void SetupViewer2D(Texture texture, int orientation, Vector2 sizeDelta, bool resetZoom = true)
    {
        // The size is rotated by orientation degrees around z and absolute values are taken. So 90
        // swaps the sides (900x600 becomes 600x900), and 0 leaves them as they are.
        sizeDelta = Quaternion.Euler(0, 0, orientation) * sizeDelta;
        sizeDelta = new Vector2(Mathf.Abs(sizeDelta.x), Mathf.Abs(sizeDelta.y));
        surroundImage.gameObject.SetActive(false);
        background180.SetActive(false);
        viewer2D.gameObject.SetActive(true);
        // If an image is already showing, it cross-fades and tweens the size over 0.25 s;
        // otherwise it resets and snaps.
        if (viewer2D.Texture != null)
        {
            viewer2D.FadeTextureTo(texture);
            viewer2D.TweenSize(sizeDelta, 0.25f);
        }
        else
        {
            viewer2D.Reset();
            viewer2D.Texture = texture;
            viewer2D.SizeDelta = sizeDelta;
        }

        // This size becomes the zoom baseline and the shared texture size; SetupStoryImage can
        // pass false to keep the current zoom.
        if (resetZoom)
        {
            Zoom.ZoomAmount = 1f;
            Zoom.InitialSize = sizeDelta;
            Viewer.TextureSize = sizeDelta;
        }
    }

    /// <summary>
    /// The aspect is kept and the longer side is scaled to equal limit, so smaller images are
    /// scaled up too. For example, 400x300 with limit 900 gives a factor of 2.25, so the size is
    /// 900x675.
    /// </summary>
    private Vector2 CalculateLimited2DSize(int width, int height, int limit = 900)
    {
        var max = Mathf.Max(width, height);
        var factor = 1f * limit / max;
        return new Vector2(width * factor, height * factor);
    }

    /// <summary>
    /// The sphere layout uses a 4800x2400 (2:1) size for every 360 variant. The texture is then
    /// copied into the shared thumbnail texture, which is handed to AngleViewerController.
    /// </summary>
    private void SetupViewer360(TexturedFile file, Texture texture)
    {
        curvedUi.Shape = CurvedUISettings.CurvedUIShape.SPHERE;
        SetCanvasSize(VRGallery.CanvasSize.Landscape);
        viewer2D.Texture = null;
        var sizeDelta = new Vector2(4800, 2400);
        SetupViewer2D(texture, 0, sizeDelta);
        SetupDefaultImageUv();
        UpdateAngleView(texture);
        AngleViewerController.SetUpThumbs(thumbnailTexture);
    }

    /// <summary>
    /// This layout uses the separate surroundImage and hides viewer2D. file must be a
    /// SurroundImage, because SetSurroundParameters casts to it.
    /// </summary>
    private void SetupSurroundViewer(Content file, Texture texture)
    {
        // A non-null black texture makes a later SetupViewer2D cross-fade in from black instead of
        // snapping.
        viewer2D.Texture = Texture2D.blackTexture;
        SetCanvasSize(VRGallery.CanvasSize.Landscape);
        viewer2D.gameObject.SetActive(false);
        surroundImage.gameObject.SetActive(true);
        background180.SetActive(false);
        curvedUi.Shape = CurvedUISettings.CurvedUIShape.SPHERE;
        surroundImage.texture = texture;
        surroundImage.rectTransform.sizeDelta = new Vector2(4800, 2400);
        SetSurroundParameters(file);
    }

    /// <summary>
    /// The canvas is hidden, but its shape, size and viewer transform are reset first, and
    /// viewer2D's size returns to the flat baseline.
    /// </summary>
    public void CloseViewer()
    {
        curvedUi.Shape = CurvedUISettings.CurvedUIShape.CYLINDER;
        RepositionViewer(Vector3.zero);
        RotateViewer(Vector3.zero);
        SetCanvasSize(VRGallery.CanvasSize.Expanded);
        canvas.gameObject.SetActive(false);
        surroundImage.gameObject.SetActive(false);
        storyFXImage.gameObject.SetActive(false);
        background180.SetActive(false);
        SetAspectRatioToNormal();
    }

    /// <summary>
    /// This depends on PrepareViewer having stored currentFile and currentTexture. The crop option
    /// is 0 for mono, 1 for side-by-side and 2 for top-bottom. Modes outside the switch fall back
    /// to the flat layout and keep the crop option they had.
    /// </summary>
    public void SetupViewMode(VRGallery.ViewMode viewMode)
    {
        currentViewMode = viewMode;
        Viewer.CurrentViewMode = viewMode;
        var pos = Vector3.zero;
        switch (viewMode)
        {
            case VRGallery.ViewMode.Normal2D:
                viewer2D.SetMaterialProperty("_CropOption", 0);
                SetupViewer2D(currentFile, currentTexture);
                break;
            case VRGallery.ViewMode.SideBySide3D:
                viewer2D.SetMaterialProperty("_CropOption", 1);
                SetupViewer2D(currentFile, currentTexture);
                break;
            case VRGallery.ViewMode.TopBottom3D:
                viewer2D.SetMaterialProperty("_CropOption", 2);
                SetupViewer2D(currentFile, currentTexture);
                break;
            case VRGallery.ViewMode.Normal180:
                viewer2D.SetMaterialProperty("_CropOption", 0);
                SetupViewer180(currentFile, currentTexture);
                // 180 and 360 content is pushed to z -1000; RepositionViewer below puts every
                // other mode at the origin.
                pos = pos.WithZ(-1000);
                break;
            case VRGallery.ViewMode.SideBySide180:
                viewer2D.SetMaterialProperty("_CropOption", 1);
                SetupViewer180(currentFile, currentTexture,2);
                pos = pos.WithZ(-1000);
                break;
            case VRGallery.ViewMode.TopBottom180:
                viewer2D.SetMaterialProperty("_CropOption", 2);
                SetupViewer180(currentFile, currentTexture, 0.5f);
                pos = pos.WithZ(-1000);
                break;
            case VRGallery.ViewMode.Panorama:
                viewer2D.SetMaterialProperty("_CropOption", 0);
                SetupPanoramicViewer(currentFile, currentTexture);
                break;
            case VRGallery.ViewMode.Normal360:
                viewer2D.SetMaterialProperty("_CropOption", 0);
                SetupViewer360(currentFile, currentTexture);
                pos = pos.WithZ(-1000);
                break;
            case VRGallery.ViewMode.SideBySide360:
                viewer2D.SetMaterialProperty("_CropOption", 1);
                SetupViewer360(currentFile, currentTexture);
                pos = pos.WithZ(-1000);
                break;
            case VRGallery.ViewMode.TopBottom360:
                viewer2D.SetMaterialProperty("_CropOption", 2);
                SetupViewer360(currentFile, currentTexture);
                pos = pos.WithZ(-1000);
                break;
            case VRGallery.ViewMode.SurroundShot:
                viewer2D.SetMaterialProperty("_CropOption", 0);
                SetupSurroundViewer(currentFile, currentTexture);
                break;
            default:
                SetupViewer2D(currentFile, currentTexture);
                break;
        }

        RepositionViewer(pos);
    }

    /// <summary>
    /// Each call multiplies the current sizes, so repeated calls compound. The factor is ratio²/2;
    /// for an underlying enum value of 2 this gives 2 × 2 / 2 = 2. TopBottom3D stretches the width,
    /// and SideBySide3D stretches the height. Zoom.InitialSize is scaled the same way so the zoom
    /// baseline matches.
    /// </summary>
    public void SetupAspectRatio(VRGallery.AspectRatio aspectRatio)
    {
        Player.CurrentAspectRatio = aspectRatio;

        // The enum's underlying integer is used as the numeric ratio.
        float ratio = (int)Player.CurrentAspectRatio;

        if (currentViewMode != null)
        {
            switch (currentViewMode.Value)
            {
                case VRGallery.ViewMode.TopBottom3D:
                    viewer2D.SizeDelta = new Vector2(viewer2D.SizeDelta.x * ratio * ratio / 2, viewer2D.SizeDelta.y);
                    viewer2D.SetMaterialsDirty();
                    Zoom.InitialSize = new Vector2(Zoom.InitialSize.x * ratio * ratio / 2, Zoom.InitialSize.y);
                    break;
                case VRGallery.ViewMode.SideBySide3D:
                    viewer2D.SizeDelta = new Vector2(viewer2D.SizeDelta.x, viewer2D.SizeDelta.y * ratio * ratio / 2);
                    viewer2D.SetMaterialsDirty();
                    Zoom.InitialSize = new Vector2(Zoom.InitialSize.x, Zoom.InitialSize.y * ratio * ratio / 2);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only the viewer2D size is restored; Zoom.InitialSize keeps any stretch applied earlier.
    /// </summary>
    public void ResetAspectRatio()
    {
        Player.CurrentAspectRatio = VRGallery.AspectRatio.X1;
        SetAspectRatioToNormal();
    }

    private void SetAspectRatioToNormal()
    {
        viewer2D.SizeDelta = viewer2DInitialSize;
    }

    /// <summary>
    /// A new layout replaces the size, so a stored X2 setting has to be applied again afterwards.
    /// </summary>
    public void SetInitialAspectRatio()
    {
        if (Player.CurrentAspectRatio == VRGallery.AspectRatio.X2)
        {
            SetupAspectRatio(VRGallery.AspectRatio.X2);
        }
    }

    private static void SetTextureParameters(Texture texture)
    {
        texture.filterMode = FilterMode.Trilinear;
        texture.anisoLevel = 9;
        texture.wrapMode = TextureWrapMode.Clamp;
    }

    public void RepositionViewer(Vector3 position)
    {
        viewer2D.gameObject.transform.localPosition = position;
    }

    public void RotateViewer(Vector3 rotation)
    {
        viewer2D.gameObject.transform.localEulerAngles = rotation;
    }

    public void SetupStoryText(VRGallery.Story story)
    {
        storyMetaData.SetAllDirty();
        storyTitleView.SetupTitle(story.DisplayName, GetStoryDateText(story));
        // A running fade is stopped so an earlier timer cannot hide the new title early.
        if (fadeOutStoryTitleCoroutine != null)
        {
            StopCoroutine(fadeOutStoryTitleCoroutine);
        }
        fadeOutStoryTitleCoroutine = StartCoroutine(WaitAndFadeOutStoryTitle());
    }

    private IEnumerator WaitAndFadeOutStoryTitle()
    {
        yield return fadeOutStoryTitleWaitTime;
        storyTitleView.FadeOut();
    }

    /// <summary>
    /// When start equals end a single value is returned; otherwise the result is "start - end".
    /// </summary>
    private static string GetStoryDateText(VRGallery.Story story)
    {
        string dateText = story.StartTime;
        if (story.StartTime != story.EndTime)
        {
            dateText += " - " + story.EndTime;
        }
        return dateText;
    }

    /// <summary>
    /// Rotations accumulate on the canvas until SetImageRotationToNormal. Viewer.TextureSize swaps
    /// its sides for 90, as in SetupViewer2D; for example, 1920x1080 becomes about 1080x1920.
    /// </summary>
    public void RotateImage(int orientation = 90)
    {
        _view.FadeIn();
        Viewer.TextureSize = Quaternion.Euler(0, 0, orientation) * Viewer.TextureSize;
        Viewer.TextureSize = new Vector2(Mathf.Abs(Viewer.TextureSize.x), Mathf.Abs(Viewer.TextureSize.y));
        canvas.transform.localEulerAngles -= orientation * Vector3.forward;
    }

    public void SetImageRotationToNormal()
    {
        canvas.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Unlike RotateImage, this rotates viewer2D itself rather than the canvas. It records the
    /// texture but does not assign it to viewer2D.
    /// </summary>
    public void UpdateTexture(Texture texture, int orientation)
    {
        currentTexture = texture;
        this.orientation = orientation;
        viewer2D.transform.localEulerAngles = new Vector3(0, 0, orientation);
    }

    public void SetSubtitleImageActive(bool active)
    {
        subtitleImage.gameObject.SetActive(active);
    }

    public void SetSubtitleImageTexture(Texture texture)
    {
        subtitleImage.texture = texture;
    }

    public void SetSubtitleImageAlignment(VRGallery.Alignment subtitleAlignment)
    {
        alignment = subtitleAlignment;
        UpdateSubtitleAlignment();
    }

    private void SetSubtitleImageY(float position)
    {
        var localPosition = subtitleImage.transform.localPosition;
        localPosition.y = position;
        subtitleImage.transform.localPosition = localPosition;
    }

    private void SetSubtitleImageZoom()
    {
        subtitleImage.transform.localScale = startScale * Zoom.ZoomAmount;
    }

    /// <summary>
    /// The alignment's underlying integer is the base y. Top and Bottom are pushed outward by 35%
    /// of the amount viewer2D's height exceeds the zoom baseline. For example, a height of 1200
    /// against a baseline of 900 moves the subtitle 105 further out. Center is not shifted, and any
    /// other value leaves y unchanged.
    /// </summary>
    public void UpdateSubtitleAlignment()
    {
        SetSubtitleImageZoom();
        switch (alignment)
        {
            case VRGallery.Alignment.Top:
                SetSubtitleImageY((int)alignment + (viewer2D.SizeDelta.y - Zoom.InitialSize.y) * 0.35f);
                break;
            case VRGallery.Alignment.Center:
                SetSubtitleImageY((int)alignment);
                break;
            case VRGallery.Alignment.Bottom:
                SetSubtitleImageY((int)alignment - (viewer2D.SizeDelta.y - Zoom.InitialSize.y) * 0.35f);
                break;
        }
    }

    public void UpdateOverlayTexture(Texture texture, int orientation)
    {
        storyFXImage.gameObject.SetActive(true);
        storyFXImage.texture = texture;
    }

    /// <summary>
    /// This changes the file SetupViewMode will use without touching the current texture.
    /// </summary>
    public void SetCurrentFile(TexturedFile file)
    {
        currentFile = file;
    }

    public Vector2 GetSubtitleTextureSize()
    {
        return subtitleImage.rectTransform.sizeDelta;
    }

    /// <summary>
    /// Both viewer2D and the overlay are sized from the overlay texture, limited to 900. The main
    /// texture is then cropped by UV to the overlay's aspect.
    /// </summary>
    public void SetupStoryViewer(TexturedFile file, Texture texture, Texture videoFxTexture)
    {
        PrepareViewer(file, texture);
        var sizeDelta = CalculateLimited2DSize(videoFxTexture.width, videoFxTexture.height);
        SetupViewer2D(texture,0, sizeDelta);
        UpdateOverlayTexture(videoFxTexture,0);
        storyFXImage.rectTransform.sizeDelta = sizeDelta;
        SetupStoryImageUv(texture, 0);
        storyTitleView.FadeIn();
        storyMetaData.SetAllDirty();
    }

    private void SetupDefaultImageUv()
    {
        viewer2D.UvRect = new Rect(0f, 0f, 1f, 1f);
    }

    /// <summary>
    /// The texture is cropped to the frame's aspect and zoomed in. The limiting side covers 80% (a
    /// 0.1 margin on each side), and the other side is narrowed so the aspects match, centred. For
    /// example, a 900x600 frame (1.5) with a 1920x1080 texture (about 1.778) gives maxWidth = 0.8 ×
    /// 1.5 / 1.778 ≈ 0.675. The rect is then x ≈ 0.1625, y = 0.1, w ≈ 0.675, h = 0.8.
    /// </summary>
    private void SetupStoryImageUv(Texture texture, int orientation)
    {
        var cropRatio = viewer2D.SizeDelta.x / viewer2D.SizeDelta.y;
        var textureSize = new Vector2(texture.width, texture.height);
        // The texture's sides are swapped for a 90-degree orientation before the ratios are
        // compared.
        textureSize = Quaternion.Euler(0, 0, orientation) * textureSize;
        textureSize = new Vector2(Mathf.Abs(textureSize.x), Mathf.Abs(textureSize.y));
        var textureRatio = textureSize.x / textureSize.y;
        var minScaleAroundCenter = 0.1f;
        if (textureRatio >= cropRatio)
        {
            var scale = 1f - 2f * minScaleAroundCenter;
            var maxWidth = scale * cropRatio / textureRatio;
            viewer2D.UvRect = new Rect((1f - maxWidth) / 2f, minScaleAroundCenter, maxWidth, scale);
        }
        else
        {
            var scale = 1f - 2f * minScaleAroundCenter;
            var maxHeight = scale * textureRatio / cropRatio;
            viewer2D.UvRect = new Rect(minScaleAroundCenter, (1f - maxHeight) / 2f, scale, maxHeight);
        }
    }

    /// <summary>
    /// The cast throws if content is not a SurroundImage. The cropped-area and full-panorama pixel
    /// values go to the material, and its colour is set to opaque black.
    /// </summary>
    private void SetSurroundParameters(Content content)
    {
        var surroundImage = (Models.Content.File.TexturedFile.Media.Image.SurroundImage)content;
        this.surroundImage.material.SetFloat("_CropedHeight", surroundImage.CroppedAreaImageHeightPixels);
        this.surroundImage.material.SetFloat("_CropedWidth", surroundImage.CroppedAreaImageWidthPixels);
        this.surroundImage.material.SetFloat("_FullHeight", surroundImage.FullPanoHeightPixels);
        this.surroundImage.material.SetFloat("_FullWidth", surroundImage.FullPanoWidthPixels);
        this.surroundImage.material.SetFloat("_CropedTop", surroundImage.CroppedAreaTopPixels);
        this.surroundImage.material.SetFloat("_CropedLeft", surroundImage.CroppedAreaLeftPixels);
        
        var opaqueBlack = new Color(0.00f, 0.00f, 0.00f, 1f);
        this.surroundImage.material.SetColor("_Color", opaqueBlack);
    }

    /// <summary>
    /// Cropped equals full and there is no offset, which are the neutral values; _Color is left as
    /// it was.
    /// </summary>
    private void ResetSurroundParameters()
    {
        this.surroundImage.material.SetFloat("_CropedHeight",1);
        this.surroundImage.material.SetFloat("_CropedWidth",1);
        this.surroundImage.material.SetFloat("_FullHeight",1);
        this.surroundImage.material.SetFloat("_FullWidth",1);
        this.surroundImage.material.SetFloat("_CropedTop",0);
        this.surroundImage.material.SetFloat("_CropedLeft",0);
    }

    public void StartUvAnimation(bool resetUv = true)
    {
        viewer2D.AnimateTextureUv(resetUv);
    }

    public void SetViewer2DPosition(Vector3 localPosition)
    {
        // This moves viewer2D's parent, while RepositionViewer moves viewer2D itself.
        viewer2D.transform.parent.localPosition = localPosition;
    }

    /// <summary>
    /// The overlay follows the same size, and both materials are marked dirty so they rebuild with
    /// it.
    /// </summary>
    public void SetViewerSize(Vector2 size)
    {
        viewer2D.SizeDelta = size;
        storyFXImage.rectTransform.sizeDelta = size;
        viewer2D.SetMaterialsDirty();
        storyFXImage.SetMaterialDirty();
    }

    public void StopUvAnimation()
    {
        viewer2D.CancelUvAnimation();
    }

    /// <summary>
    /// Landscape is 1000x500 (2:1), Portrait is its transpose, and Expanded is a 4096 square.
    /// </summary>
    private void SetCanvasSize(VRGallery.CanvasSize canvasSize)
    {
        switch (canvasSize)
        {
            case VRGallery.CanvasSize.Landscape:
                canvas.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 500);
                break;
            case VRGallery.CanvasSize.Expanded:
                canvas.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(4096, 4096);
                break;
            case VRGallery.CanvasSize.Portrait:
                canvas.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 1000);
                break;
        }
    }

    /// <summary>
    /// A scale of one and an offset of zero stretch the whole texture into the shared 300x150
    /// thumbnail.
    /// </summary>
    public void UpdateAngleView(Texture texture)
    {
        Graphics.Blit(texture, thumbnailTexture, Vector2.one, Vector2.zero);
    }

    /// <summary>
    /// This overload copies whatever viewer2D currently shows.
    /// </summary>
    public void UpdateAngleView()
    {
        Graphics.Blit(viewer2D.Texture, thumbnailTexture, Vector2.one, Vector2.zero);
    }

    protected override View GetView()
    {
        return _view;
    }
}
