/*
 * Wraps a cell's RawImage: its texture, tint, UV window within an atlas, and raycast flag. Reset
 * hides the image, clears its texture and turns raycasts back on. SetPlaceholder shows an empty,
 * dark, translucent box.
 */
using UnityEngine;
using UnityEngine.UI;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;

public class GridButtonImage : MonoBehaviour, IInspectorPopulable
{
    /// <summary>
    /// Black at 70% alpha, shared by every placeholder.
    /// </summary>
    private static Color resetColor = new Color(0f, 0f, 0f, 0.7f);

    [SerializeField, InspectorPopulated]
	private RawImage rawImage;

    public void PopulateOnInspector()
    {
        rawImage = GetComponentInChildren<RawImage>(true);
    }

	public void SetUV(Rect rect)
	{
		rawImage.uvRect = rect;
        // Marking dirty makes the mesh rebuild with the new UV window right away.
        rawImage.SetAllDirty();
	}

	public void SetUV(float x, float y, float w, float h)
	{
		SetUV(new Rect(x, y, w, h));
	}

	public void SetColor(Color color)
	{
		rawImage.color = color;
	}

    public void SetTexture(Texture texture)
	{
        rawImage.texture = texture;
	}

	public void Reset()
    {
        gameObject.SetActive(false);
        // Raycasts are turned back on because a setup can turn them off, for example
        // HorizontalListButton.Setup.
        EnableRaycast(true);
        SetTexture(null);
    }

    public void SetPlaceholder()
    {
        SetTexture(null);
        SetColor(resetColor);
        gameObject.SetActive(true);
        // testDirty forces an extra graphic rebuild.
        if (TestController.instance.testDirty)
        {
            SetAllDirty();
        }
    }

    public void EnableRaycast(bool enableRaycast)
    {
        rawImage.raycastTarget = enableRaycast;
    }

    public void SetAllDirty()
    {
        rawImage.SetAllDirty();
    }

    public Rect GetUV()
    {
        return rawImage.uvRect;
    }
}
