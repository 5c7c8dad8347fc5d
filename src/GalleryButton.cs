/*
 * Base for list and grid cells that each hold one Content item and hand it to a single click
 * callback. PopulateOnInspector finds the child button, the "Container" and "Image" rects, and
 * every CanvasRenderer not named "Focus". Awake wires the button to OnButtonClick. Setup stores
 * the file and enables the button, while Reset clears the file and callback and disables it, so
 * clicks after Reset do nothing. SetActive shows or hides the cell by culling the cached renderers
 * instead of deactivating its object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Solutions.ContentManaging.Models;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine.Events;

public class GalleryButton : MonoBehaviour, IInspectorPopulable
{
    public delegate void OnClickDelegate(Content file);

    protected Content File;
    public OnClickDelegate ClickDelegate;

    /// <summary>
    /// Set through SetGalleryButton; subclasses read it to find their place, for example a cell in
    /// an atlas.
    /// </summary>
    [SerializeField, HideInInspector] protected int Index;
    [SerializeField, InspectorPopulated] protected CustomButton Button;
    [SerializeField, InspectorPopulated] protected RectTransform Container;
    [SerializeField, InspectorPopulated] protected RectTransform ImageRect;
    [SerializeField, InspectorPopulated] protected CanvasRenderer[] CanvasRenderer;

    public void SetGalleryButton(int index)
    {
        Index = index;
    }

    public virtual void PopulateOnInspector()
    {
        Button = GetComponentInChildren<CustomButton>(true);
        Container = GetComponentsInChildren<RectTransform>(true).FirstOrDefault(o => o.name == "Container");
        ImageRect = GetComponentsInChildren<RectTransform>(true).FirstOrDefault(o => o.name == "Image");
        ClickDelegate = null;
        CanvasRenderer = GetComponentsInChildren<CanvasRenderer>(true).Where(o => o.name != "Focus").ToArray();
    }

    protected virtual void Awake()
    {
        // Clearing first leaves OnButtonClick as the only listener added from code.
        Button.onClick.RemoveAllListeners();
        Button.onClick.AddListener(OnButtonClick);
    }

    public void SetButtonInteractable(bool interactable)
    {
        Button.interactable = interactable;
    }

    public Content GetFile()
    {
        return File;
    }

	public virtual void Reset()
	{
	    Button.enabled = false;
        File = null;
        ClickDelegate = null;
	}

	/// <summary>
	/// This overload ignores the texture and layout arguments; subclasses that need them override
	/// it.
	/// </summary>
	public virtual void Setup(Content file, Texture texture, Vector2 cellSize, Vector2 spacing, Vector2 gridFormat)
	{
        Setup(file);
	}

    public virtual void Setup(Content file)
    {
        File = file;
        Button.enabled = true;
    }

	public virtual void SetActive(bool enable)
	{
		foreach (CanvasRenderer cr in CanvasRenderer)
		{
			// A culled renderer stops drawing, but the object and its components stay active.
			cr.cull = !enable;
		}
	}

    public virtual void SetPlaceholder(Vector2 cellSize) { }

    public virtual void SetupAtlas(int columns, int totalButtons)
    {
        throw new System.NotImplementedException();
    }
    
    /// <summary>
    /// Assigns rather than adds, so only the last callback given is kept.
    /// </summary>
    public void AddListener(OnClickDelegate onClick)
    {
        ClickDelegate = onClick;
    }

    public void OnButtonClick()
    {
        // Both checks are needed: after Reset the file and delegate are null, and a click is
        // ignored.
        if (ClickDelegate != null && File != null)
        {
            ClickDelegate(File);
        }
    }

    public virtual RectTransform GetImageRect()
    {
        return ImageRect;
    }
}
