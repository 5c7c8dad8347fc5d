/*
 * Text and icon overlay for a grid cell. It has top, center and bottom labels, an icon beside the
 * bottom label, and a location label with its own icon, all over a RawImage whose alpha each
 * setter changes. PopulateOnInspector finds each part by its child object name. Reset hides every
 * part and this object. Each setter shows only its own parts, so a caller builds a combination by
 * calling several setters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;

public class GridButtonMetadata : MonoBehaviour, IInspectorPopulable
{
	private enum Type
	{
		TextCenter,
		TextAndIcon
	}

    [SerializeField, InspectorPopulated]
    private RawImage rawImage;
    [SerializeField, InspectorPopulated] private Text labelTop;
    [SerializeField, InspectorPopulated] private Text labelCenter;
    [SerializeField, InspectorPopulated] private Text labelBottom;
    [SerializeField, InspectorPopulated] private Image icon;

    [SerializeField, InspectorPopulated]  private Text locationLabel;
    [SerializeField, InspectorPopulated] private Image locationIcon;

    public void PopulateOnInspector()
    {
        rawImage = GetComponentInChildren<RawImage>(true);
        // FirstOrDefault yields null when no child has this name, and any later call that uses the
        // field then throws.
        labelTop = GetComponentsInChildren<Text>(true).FirstOrDefault(o => o.name == "meta_textTop");
        labelCenter = GetComponentsInChildren<Text>(true).FirstOrDefault(o => o.name == "meta_textCenter");
        labelBottom = GetComponentsInChildren<Text>(true).FirstOrDefault(o => o.name == "meta_textBottom");
        icon = GetComponentsInChildren<Image>(true).FirstOrDefault(o => o.name == "meta_icon");
        locationLabel = GetComponentsInChildren<Text>(true).FirstOrDefault(o => o.name == "meta_locationText");
        locationIcon = GetComponentsInChildren<Image>(true).FirstOrDefault(o => o.name == "meta_locationIcon");
    }

	public void Reset()
	{
        labelTop.gameObject.SetActive(false);
        labelCenter.gameObject.SetActive(false);
        labelBottom.gameObject.SetActive(false);
        icon.gameObject.SetActive(false);
	    locationLabel.gameObject.SetActive(false);
	    locationIcon.gameObject.SetActive(false);

        EnableRaycast(true);
		// None of the setters turns this object back on, so after Reset the caller must activate
		// it separately.
		gameObject.SetActive(false);
	}

	public void SetAlpha(float alpha)
	{
        // Only alpha changes and the color is kept. The last setter called wins: SetMetadataTop
        // with 0.5 then SetMetadataBottom with 0.8 leaves alpha at 0.8.
        rawImage.color = new Color(rawImage.color.r, rawImage.color.g, rawImage.color.b, alpha);
	}

    public void SetMetadataTop(string labelText, float alpha, TextAnchor alignment = TextAnchor.MiddleCenter)
    {
        labelTop.text = labelText;
        labelTop.alignment = alignment;
        labelTop.gameObject.SetActive(true);
        SetAlpha(alpha);
    }

    public void SetMetadataCenter(string labelText, float alpha, TextAnchor alignment = TextAnchor.MiddleCenter)
    {
        labelCenter.text = labelText;
        labelCenter.alignment = alignment;
        labelCenter.gameObject.SetActive(true);
        SetAlpha(alpha);
    }

	public void SetMetadataBottom(string labelText, float alpha, Sprite iconSprite, TextAnchor alignment = TextAnchor.MiddleCenter)
	{
        labelBottom.text = labelText;
        labelBottom.alignment = alignment;
        labelBottom.gameObject.SetActive(true);

        // A null sprite leaves the icon as it was, which is hidden after Reset.
        if (iconSprite != null)
        {
            icon.sprite = iconSprite;
            icon.gameObject.SetActive(true);
        }
        SetAlpha(alpha);
	}

    public void SetMetadataLocation(string labelText, Sprite iconSprite, float alpha)
    {
        locationLabel.text = labelText;
        locationLabel.gameObject.SetActive(true);

        // The location icon is shown even when the sprite passed is null.
        locationIcon.sprite = iconSprite;
        locationIcon.gameObject.SetActive(true);

        SetAlpha(alpha);
    }

    public void EnableRaycast(bool enableRaycast)
    {
        rawImage.raycastTarget = enableRaycast;
    }

    public void SetAllDirty()
    {
        rawImage.SetAllDirty();
        labelCenter.SetAllDirty();
        labelBottom.SetAllDirty();
        icon.SetAllDirty();
        locationLabel.SetAllDirty();
        locationIcon.SetAllDirty();
    }

}
