/*
 * Wraps one RawImage so a controller can read and set its size, texture, UV rect and material
 * ints, and rebuilds it when needed. PopulateOnInspector finds the first RawImage in its
 * hierarchy.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

public class Viewer2DView : View
{
	[SerializeField, InspectorPopulated]
	private RawImage image;

	public Vector2 SizeDelta
	{
		get
		{
			return image.rectTransform.sizeDelta;
		}

		set
		{
			image.rectTransform.sizeDelta = value;
		}
	}

	public Texture Texture
	{
		get
		{
			return image.texture;
		}

		set
		{
			image.texture = value;
		}
	}

	public Rect UvRect
	{
		get
		{
			return image.uvRect;
		}

		set
		{
			image.uvRect = value;
			// Rebuilds the graphic so the new UV rect is drawn.
			image.SetAllDirty();
		}
	}

	public override void PopulateOnInspector()
	{
		base.PopulateOnInspector();

		image = InspectorUtils.GetFirstComponentInHierarchy<RawImage>(gameObject);
	}

	public void SetMaterialProperty(string property, int value)
	{
		image.material.SetInt(property, value);
	}

	private void Update()
	{
		// isTransitioning is inherited from View; while it is true, the image is rebuilt every
		// frame.
		if(isTransitioning)
		{
			image.SetAllDirty();
		}

	}

    public void SetMaterialDirty()
    {
        image.SetMaterialDirty();
    }
}
