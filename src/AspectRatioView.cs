/*
 * Shows an aspect-ratio button whose icon is switched between two serialized sprites.
 */
using System;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

public class AspectRatioView : View
{
	[Header("Sprites")]
	[SerializeField] private Sprite x1Sprite;
	[SerializeField] private Sprite x2Sprite;
	
	[Header("Inspector Populated")]
	[SerializeField, InspectorPopulated]
	public CustomButton aspectRatioButton;
	[SerializeField, InspectorPopulated]
	private Image aspectRatioImage;

	public override void PopulateOnInspector()
	{
		base.PopulateOnInspector();
		
		aspectRatioButton = InspectorUtils.GetFirstComponentInHierarchy<CustomButton>(gameObject);
		aspectRatioImage = InspectorUtils.GetComponentInChild<Image>(gameObject, "Icon");
	}

	/// <summary>
	/// None leaves the current sprite unchanged. Any value outside the enum's listed members throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void SetupAspectRatio(VRGallery.AspectRatio aspectRatio)
	{
		switch (aspectRatio)
		{
			case VRGallery.AspectRatio.None:
				break;
			case VRGallery.AspectRatio.X1:
				aspectRatioImage.sprite = x1Sprite;
				break;
			case VRGallery.AspectRatio.X2:
				aspectRatioImage.sprite = x2Sprite;
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(aspectRatio), aspectRatio, null);
		}
	}
}
