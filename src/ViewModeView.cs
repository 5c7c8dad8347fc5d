/*
 * A panel of view mode buttons, with one Mode entry per mode holding its button, icon image, and
 * image and video sprites. SetupViewMode disables the button for the current mode.
 * SetViewModeIconType shows the Panorama button only for images and swaps the other icons by file
 * type. OnValidate fills in missing icon images and the close button from children named Icon and
 * Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using Solutions.Platforms;
using UnityEngine;
using UnityEngine.UI;

public class ViewModeView : View, IInspectorPopulable
{
	public Mode[] modes;

	[Serializable]
	public class Mode
	{
		public VRGallery.ViewMode viewMode;
		public CustomButton button;
		public Image buttonImage;

		public Sprite videoSpriteIcon;
		public Sprite imageSpriteIcon;
	}

	[SerializeField]
	public CustomButton closeButton;

	/// <summary>
	/// Runs in the editor and looks up only empty references, so references set by hand are kept.
	/// </summary>
	private void OnValidate()
	{
		foreach(var _mode in modes)
		{
			if(_mode.buttonImage == null && _mode.button != null)
			{
				_mode.buttonImage = InspectorUtils.GetComponentInChild<Image>(_mode.button, "Icon");
			}
		}

		if(closeButton == null)
		{
			closeButton = InspectorUtils.GetComponentInChild<CustomButton>(gameObject, "Close");
		}
	}

	/// <summary>
	/// Disables the first matching Mode for each listed mode; a listed mode with no entry is
	/// skipped.
	/// </summary>
	private void SetModesNotInteractable(IEnumerable<VRGallery.ViewMode> modesToDisable)
	{
		foreach(var _viewMode in modesToDisable)
		{
			foreach(var _mode in modes)
			{
				if(_viewMode == _mode.viewMode)
				{
					_mode.button.interactable = false;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Re-enables every other mode first. For example, SurroundShot disables its own button and
	/// also Normal360.
	/// </summary>
	public void SetupViewMode(VRGallery.ViewMode viewMode)
	{
		foreach(var _mode in modes)
		{
			_mode.button.interactable = viewMode != _mode.viewMode;
		}

		if(viewMode == VRGallery.ViewMode.SurroundShot)
		{
			SetModesNotInteractable(new[] { VRGallery.ViewMode.Normal360 });
		}
	}

	/// <summary>
	/// Panorama is hidden for videos instead of getting a video icon, so its entry needs no video
	/// sprite.
	/// </summary>
	public void SetViewModeIconType(VRGallery.ViewModeIconType fileType)
	{
		foreach(var _mode in modes)
		{
			if(_mode.viewMode == VRGallery.ViewMode.Panorama)
			{
				_mode.button.gameObject.SetActive(fileType == VRGallery.ViewModeIconType.Image);
			}
			else
			{
				_mode.buttonImage.sprite = (fileType == VRGallery.ViewModeIconType.Image) ? _mode.imageSpriteIcon : _mode.videoSpriteIcon;
			}

		}
	}
}
