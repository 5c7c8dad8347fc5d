/*
 * Tracks the pointer over a horizontal bar and reports where along it the pointer is. The bar's x
 * range is mapped to 0..1 and passed to the position delegate only when it moves more than
 * positionStep. The reticle view follows the pointer on x and is shown only while prepared and not
 * seeking. SetAspectRatio sizes and rotates the background to the video's shape from a 40 unit
 * base.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using Solutions.VRBasics.Scripts.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class VideoReticleController : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler, IInspectorPopulable
{
    [SerializeField][InspectorPopulated]
    private VideoReticleView view;
    [SerializeField][InspectorPopulated]
    private RectTransform _rectTransform;
    [SerializeField][InspectorPopulated]
    private RectTransform _backgroundRectTransform;
    private DrivenRectTransformTracker m_Tracker;
    private bool isInside;
    private bool onSeek;
    private bool prepared;
    private PointerEventData eventData;
    private float normalizedPos = 0f;
    private Camera camera;

    private UnityAction<double> onPositionChanged;
    private UnityAction onHoverIn;
    private UnityAction onHoverOut;
    private Vector3 defaultPos;
    
    /// <summary>
    /// A change must exceed 0.025 of the bar width to be reported.
    /// </summary>
    private float positionStep = 0.025f;

    private const int RETICLE_PLAYER_DEFAULT_SIZE = 40;

    private void Awake()
    {
        defaultPos = _backgroundRectTransform.localPosition;
    }
    public void PopulateOnInspector()
    {
        view = InspectorUtils.GetFirstComponentInHierarchy<VideoReticleView>(gameObject);
        _rectTransform = transform as RectTransform;
        _backgroundRectTransform = InspectorUtils.GetComponentInChild<RectTransform>(gameObject, "Background");
    }

    public void SetReticleTexture(Texture texture)
    {
        view.SetImageTexture(texture);
    }
    
    public void SetPositionChangedDelegate(UnityAction<double> del)
    {
        onPositionChanged = del;
    }
    
    /// <summary>
    /// Orientations of 90 or 270 swap the sides before the shape test. A 1920x1080 video at 90
    /// degrees gives size (71,40) but related width 40 and height 71. Being taller than wide, it is
    /// moved to defaultPos.y - 20 + 35.5, i.e. up 15.5.
    /// </summary>
    public void SetAspectRatio(int width, int height, int orientation)
    {
        Vector2 sizeDelta = CalculateSizeDelta(width, height);
        _backgroundRectTransform.sizeDelta = sizeDelta;
        _backgroundRectTransform.localRotation = Quaternion.Euler(new Vector3(0,0, -orientation));
        float relatedWidth = sizeDelta.x;
        float relatedHeight = sizeDelta.y;
        if (Mathf.Abs(orientation) == 90 || Mathf.Abs(orientation) == 270)
        {
            relatedWidth = sizeDelta.y;
            relatedHeight = sizeDelta.x;
        }
        if (relatedWidth / relatedHeight < 1)
        {
            _backgroundRectTransform.localPosition = new Vector3(defaultPos.x, defaultPos.y - RETICLE_PLAYER_DEFAULT_SIZE/2 + relatedHeight/2, defaultPos.z);
        }
        else
        {
            _backgroundRectTransform.localPosition = defaultPos;
        }
    }

    /// <summary>
    /// The short side is 40 and the long side is 40 times the ratio, truncated. For 1920x1080 the
    /// ratio is 1.78, giving (71,40); for 1080x1920 the ratio is 0.5625, giving (40,71).
    /// </summary>
    private Vector2 CalculateSizeDelta(int width, int height)
    {
        float aspectRatio = (float)width / height;
        if (aspectRatio >= 1)
        {
            return new Vector2((int)(aspectRatio*RETICLE_PLAYER_DEFAULT_SIZE), RETICLE_PLAYER_DEFAULT_SIZE);
        }

        return new Vector2(RETICLE_PLAYER_DEFAULT_SIZE, (int)(RETICLE_PLAYER_DEFAULT_SIZE/aspectRatio));
    }

    protected void OnDisable()
    {
        m_Tracker.Clear();
    }

    private void OnValidate()
    {
        // The x pivot is forced to the centre and driven, so it can't be edited. That keeps the
        // rect's local x running from -width/2 to width/2, the range Update maps.
        _rectTransform.pivot = _rectTransform.pivot.WithX(0.5f);
        m_Tracker.Clear();
        m_Tracker.Add(this, _rectTransform, DrivenTransformProperties.PivotX);
    }

    private void Update()
    {
        if (!isInside)
        {
            return;
        }
        RectTransform progressBarRect = _rectTransform;
        float progressBarWidth = progressBarRect.rect.width;
        
        Vector2 localMousePos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, eventData.position, camera, out localMousePos);
        view.SetPosition(localMousePos);
        // InverseLerp clamps to 0..1. With a width of 200 and local x 50, the result is
        // (50+100)/200 = 0.75.
        float newNormalizedPos = Mathf.InverseLerp(-progressBarWidth / 2, progressBarWidth / 2, localMousePos.x);
        if (Mathf.Abs(normalizedPos-newNormalizedPos)>positionStep)
        {
            normalizedPos = newNormalizedPos;
            if (onPositionChanged!=null)
            {
                
                onPositionChanged(newNormalizedPos);
            }
        }

        if (prepared && !onSeek)
        {
            SetReticleViewEnabled(true);
        }
        else
        {
            // While seeking after preparation, the hover-out callback is called on every frame the
            // pointer is inside.
            if (prepared)
            {
                onHoverOut();
            }
            SetReticleViewEnabled(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        isInside = true;
        // The event object is kept so Update can read its current position each frame.
        this.eventData = eventData;
        if (onHoverIn != null) onHoverIn();
        camera = eventData.enterEventCamera;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        // isInside is recomputed from the pointer position rather than set false, so tracking
        // continues if the point still lies in the rectangle.
        isInside = RectTransformUtility.RectangleContainsScreenPoint(_rectTransform, eventData.position, camera);
        if (!isInside)
        {
            SetReticleViewEnabled(false);
        }

        if (onHoverOut!=null)
        {
            onHoverOut();
        }
    }

    public void SetReticleViewEnabled(bool isActive)
    {
        view.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Disabling also stops Update and makes both pointer handlers return early.
    /// </summary>
    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    public void SetPrepared(bool prepared)
    {
        this.prepared = prepared;
    }

    public void SetHoverIn(UnityAction action)
    {
        onHoverIn = action;
    }
    
    public void SetHoverOut(UnityAction action)
    {
        onHoverOut = action;
    }

    public void SetOnSeek(bool onSeek)
    {
        this.onSeek = onSeek;
    }
}
