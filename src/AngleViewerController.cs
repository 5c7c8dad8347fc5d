/*
 * Shows four thumbnail buttons that turn the viewer to the front, left, back or right angle, and
 * places that strip in either the video or the image layout. One live instance is kept in a static
 * field, and the thumbnail texture is static too, so SetUpThumbs can run before the component
 * exists or while it is disabled; the texture is then applied on the next OnEnable. A thumb click
 * stores the chosen rotation in Viewer.CurrentAngleView, raises Viewer.AngleViewButtonClicked and
 * disables the clicked button to mark it selected.
 */
using Solutions.InspectorPopulable;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AngleViewerController : MonoBehaviour, IInspectorPopulable
{
    /// <summary>
    /// The first instance to wake claims this field; later ones destroy their own GameObject.
    /// </summary>
    private static AngleViewerController instance;
    [SerializeField]
    private AngleViewerView _view;
    private Vector3 position;
    /// <summary>
    /// Shared across instances, so a texture set while no instance is live survives until
    /// ApplyTexture runs.
    /// </summary>
    private static Texture texture;
    [SerializeField]
    private Transform imagePosition;
    [SerializeField]
    private Transform videoPosition;
    [SerializeField]
    private HorizontalLayoutGroup layout;

    private CustomButton currentButtonSelected;

    public void PopulateOnInspector()
    {
        // Editor helper that takes the layout group from this same GameObject; SetupPosition later
        // adjusts its left padding.
        layout = GetComponent<HorizontalLayoutGroup>();
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        _view.frontButton.onClick.AddListener(()=>{
            ClickThumb(VRGallery.Thumbs.Front);
        });
        _view.backButton.onClick.AddListener(()=>{
            ClickThumb(VRGallery.Thumbs.Back);
        });
        _view.leftButton.onClick.AddListener(()=>{
            ClickThumb(VRGallery.Thumbs.Left);
        });
        _view.rightButton.onClick.AddListener(()=>{
            ClickThumb(VRGallery.Thumbs.Right);
        });
    }

    private void OnEnable()
    {
        if (instance != null)
        {
            ApplyTexture();
        }
    }

    /// <summary>
    /// Puts the one shared texture on all five preview images. It needs instance to be set, which
    /// both callers check first.
    /// </summary>
    private static void ApplyTexture()
    {
        instance._view.front.texture = texture;
        instance._view.left.texture = texture;
        instance._view.right.texture = texture;
        instance._view.back1.texture = texture;
        instance._view.back2.texture = texture;
    }

    public static void SetUpThumbs(Texture texture)
    {
        AngleViewerController.texture = texture;
        if (instance != null)
        {
            ApplyTexture();
        }
    }

    private void ClickThumb(VRGallery.Thumbs thumb)
    {
        switch (thumb)
        {
            case VRGallery.Thumbs.Front:
                // The four angles are y rotations in 90 degree steps: Front 0, Left 90, Back 180,
                // Right 270. Unknown values fall back to Front.
                position = Vector3.zero;
                currentButtonSelected = _view.frontButton;
                break;
            case VRGallery.Thumbs.Back:
                position = new Vector3(0, 180, 0);
                currentButtonSelected = _view.backButton;
                break;
            case VRGallery.Thumbs.Left:
                position = new Vector3(0, 90, 0);
                currentButtonSelected = _view.leftButton;
                break;
            case VRGallery.Thumbs.Right:
                position = new Vector3(0, 270, 0);
                currentButtonSelected = _view.rightButton;
                break;
            default:
                position = new Vector3(0, 0, 0);
                currentButtonSelected = _view.frontButton;
                break;
        }

        ButtonSelected(currentButtonSelected);

        // The angle is stored before the flag is raised, so anything reading the flag finds the
        // new angle already set.
        Viewer.CurrentAngleView = position;
        Viewer.AngleViewButtonClicked = true;
    }

    /// <summary>
    /// Re-enables every thumb and then disables only the given one. For example, after a Left
    /// click, Front, Back and Right stay clickable.
    /// </summary>
    private void ButtonSelected(CustomButton button){
        _view.frontButton.interactable = true;
        _view.backButton.interactable = true;
        _view.leftButton.interactable = true;
        _view.rightButton.interactable = true;
        button.interactable = false;
    }

    public void SelectFrontButton(){
        ButtonSelected(_view.frontButton);
    }

    public void SetupPosition(VRGallery.AngleViewerType type){
        switch (type)
        {
            case VRGallery.AngleViewerType.Outside:
                // Outside (the video layout) gets a background, a fixed 164x24 size and 2 px left
                // padding. Inside (the image layout) drops the background and padding.
                SetParent(videoPosition.transform);
                    _view.backGroundImage.enabled = true;
                    this.gameObject.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(164f, 24f);
                    this.gameObject.transform.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0f);
                    layout.padding.left = 2;
                break;
            case VRGallery.AngleViewerType.Inside:
            default:
                // Inside and every other type share this branch. Unlike the Outside branch, it
                // leaves size and local position as they are.
                SetParent(imagePosition.transform);
                    _view.backGroundImage.enabled = false;
                    layout.padding.left = 0;
                break;
        }
        
            
    }

    /// <summary>
    /// Reparents without keeping the world position and snaps to the new parent's origin. This
    /// happens only when the parent actually changes, so repeated calls leave the current placement
    /// untouched.
    /// </summary>
    private void SetParent(Transform transform)
    {
        if (this.transform.parent != transform)
        {
            this.transform.SetParent(transform, false);
            this.transform.localPosition = Vector3.zero;
        }
    }
}
