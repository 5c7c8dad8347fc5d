/*
 * Drives one menu panel, switching its buttons, sliders, texts and icons on and off to match the
 * screen the user is on. SetContext is the main entry point. Most contexts first call
 * ResetMenuButtons, which builds the button lists on first use and hides every button not on a
 * keep-list, along with the slider, brightness menu, file name and 360 thumbnails; the context
 * then shows and configures what it needs. SetViewMode then hides or disables more buttons and
 * picks the play sprite, so a later SetContext can undo its changes. Play sprite state is shared
 * through _currentPlayIcon, which ChangePlayIcon falls back to whenever playback is not running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

public class MenuView : View
{
	[Header("Sprites")]
	public Sprite Play;
	public Sprite Play360;
	public Sprite Pause;
	public Sprite DoubleSpeed;
	public Sprite FastForwardSprite;
	public Sprite RewindSprite;
	public Sprite Brightness;
	public Sprite NoBrightness;
	public Sprite X1Sprite;
	public Sprite X2Sprite;

	[Header("Images")]
	public Image FastForwardImage;
	public Image RewindImage;
	public Image BrightnessImage;
	public Image MenuPlayImage;
	public Image PlayImage;
	public RawImage Thumbs360Background;
	public Image AspectRatioImage;

	[Header("Buttons")]
	public CustomButton ViewModeButton;
	public CustomButton FilterModeButton;
	public CustomButton SlideshowButton;
	public CustomButton ReorientButton;
	public CustomButton BrightnessButton;
	public CustomButton RotateButton;
	public CustomButton FastForwardButton;
	public CustomButton RewindButton;
	public CustomButton BrightnessUpButton;
	public CustomButton BrightnessDownButton;
	public CustomButton CloseButton;
	public CustomButton PlayButton;
	public CustomButton MenuPlayButton;
	public CustomButton VolumeButton;
	public CustomButton MoreButton;
	public CustomButton AspectRatioButton;

	[Header("Texts")]
	public Text FileName;
	public Text CurrentTime;
	public Text TotalTime;

	[Header("RectTransforms")]
	public RectTransform Thumbs360;
	public RectTransform MainMenuGroup;
	public RectTransform Thumbs360BottomParent;
	public RectTransform Thumbs360NormalParent;
	public GameObject VideoSliderUi;

	[Header("Sliders")]
	public Slider VideoSlider;
	public Slider VideoBufferSlider;
	public Slider BrightnessSlider;

	[Header("LayoutGroups")]
	public LayoutGroup BrightnessMenuLayoutGroup;
	public LayoutGroup Thumbs360Layout;

	[Header("Other")]
	public SelectionEffect BrightnessSelectionEffect;

	/// <summary>
	/// Sprite shown on PlayImage while not playing. SetPlayIcon and ResetPlayIcon set it to Play or
	/// Play360, and ChangePlayIcon reads it.
	/// </summary>
	private Sprite
		_currentPlayIcon;

	/// <summary>
	/// Copied into SlideshowButton.interactable only when SetContext runs with Viewer or
	/// VideoThumb, so changing it has no visible effect until the next such call.
	/// </summary>
	private bool
		_slideshowAvailable;

	//Available when calling SetContext with the context Viewer
	private bool _filterAvailable = true;

	//All buttons
	private CustomButton[]
		_allButtons;

	//Buttons to exclude when calling SetContext with context VideoThumb
	private List<CustomButton> _videoThumbButtons;

	//Buttons to exclude when calling SetContext with context VideoPlayer
	private List<CustomButton> _videoPlayerButtons;

	//Buttons to exclude when calling SetContext with context Viewer
	//Menu used with context VideoBrightness ignores this logic and only enables brightness menu
	private List<CustomButton> _viewerButtons;

	//Buttons to exclude when calling SetContext with context Slideshow
	private List<CustomButton> _slideshowButtons;

	public enum BrightnessIcon
	{
		NoBrightness,
		Standard,
	}

	public enum Context
	{
		ViewerBrightness,
		VideoBrightness,
		Viewer,
		VideoThumb,
		VideoPlayer,
		Slideshow,
		CorruptedFile,
		StoryPlayer
	}

	public enum Thumbs360Position
	{
		InsideMenu,
		OutsideMenu
	}

	/// <summary>
	/// Builds the master list and the per-context keep-lists from the serialized fields. It runs
	/// lazily from the first ResetMenuButtons call, so the lists hold whatever references the
	/// fields have at that moment.
	/// </summary>
	private void PopulateButtons()
	{
		_allButtons = new[]
		{
			RewindButton,
			PlayButton,
			FastForwardButton,
			VolumeButton,
			MoreButton,
			ViewModeButton,
			SlideshowButton,
			FilterModeButton,
			ReorientButton,
			BrightnessButton,
			RotateButton,
			CloseButton,
			MenuPlayButton,
			AspectRatioButton
		};

		//These buttons are excluded
		_videoThumbButtons = new List<CustomButton>
		{
			ViewModeButton,
			SlideshowButton,
			ReorientButton,
			BrightnessButton,
			PlayButton,
			RotateButton
		};

		// Kept list shared by the VideoPlayer and StoryPlayer contexts.
		_videoPlayerButtons = new List<CustomButton>
		{
			RewindButton,
			MenuPlayButton,
			FastForwardButton,
			VolumeButton,
			MoreButton,
			VolumeButton,
			AspectRatioButton
		};

		_viewerButtons = new List<CustomButton>
		{
			ViewModeButton,
			SlideshowButton,
			FilterModeButton,
			ReorientButton,
			BrightnessButton,
			RotateButton
		};

		// In slideshow only the play button survives the reset.
		_slideshowButtons = new List<CustomButton>
		{
			PlayButton
		};
	}

	public void SetMenuText(string value)
	{
		FileName.text = value;
	}

	public void SetSlideshowAvailable(bool value)
	{
		_slideshowAvailable = value;
	}

	public void SetFilterAvailable(bool value)
	{
		_filterAvailable = value;
	}

	/// <summary>
	/// Most cases reset first and then activate their own buttons explicitly, because a keep-list
	/// only stops a button from being hidden and does not show one that an earlier context already
	/// hid.
	/// </summary>
	public void SetContext(Context context)
	{
		switch (context)
		{
			case Context.CorruptedFile:
				ResetMenuButtons();
				break;
			// No reset here: the brightness panel is layered over whatever the previous context
			// left visible, with extra top padding, the close button hidden and the brightness
			// button marked selected.
			case Context.ViewerBrightness:
				BrightnessMenuLayoutGroup.padding.top = 16;
				CloseButton.gameObject.SetActive(false);
				BrightnessMenuLayoutGroup.gameObject.SetActive(true);
				BrightnessButton.SetSelected(true);
				break;
			// The reset has no keep-list, so all 14 buttons are hidden and only the brightness
			// panel and close button come back.
			case Context.VideoBrightness:
				ResetMenuButtons();
				BrightnessMenuLayoutGroup.padding.top = 0;
				CloseButton.gameObject.SetActive(true);
				BrightnessMenuLayoutGroup.gameObject.SetActive(true);
				break;
			case Context.Viewer:
				ResetMenuButtons(_viewerButtons);
				// Viewer and VideoThumb anchor the menu group at -230, while both video player
				// contexts use -250.
				SetMenuPosition(Vector2.up * -230f);
				SetThumbs360Position(Thumbs360Position.InsideMenu);
				FileName.gameObject.SetActive(true);
				ViewModeButton.gameObject.SetActive(true);
				SlideshowButton.gameObject.SetActive(true);
				FilterModeButton.gameObject.SetActive(true);
				ReorientButton.gameObject.SetActive(true);
				BrightnessButton.gameObject.SetActive(true);
				RotateButton.gameObject.SetActive(true);
				BrightnessButton.SetSelected(false);
				ReorientButton.interactable = true;
				BrightnessButton.interactable = true;
				RotateButton.interactable = true;
				ViewModeButton.interactable = true;
				// Slideshow and filter buttons stay visible but are greyed out unless the
				// availability flags set earlier allow them.
				SlideshowButton.interactable = _slideshowAvailable;
				FilterModeButton.interactable = _filterAvailable;
				break;
			case Context.VideoThumb:
				ResetMenuButtons(_videoThumbButtons);
				SetMenuPosition(Vector2.up * -230f);
				SetThumbs360Position(Thumbs360Position.InsideMenu);
				FileName.gameObject.SetActive(true);
				ViewModeButton.gameObject.SetActive(true);
				SlideshowButton.gameObject.SetActive(true);
				ReorientButton.gameObject.SetActive(true);
				BrightnessButton.gameObject.SetActive(true);
				PlayButton.gameObject.SetActive(true);
				RotateButton.gameObject.SetActive(true);
				BrightnessButton.SetSelected(false);
				ReorientButton.interactable = true;
				BrightnessButton.interactable = true;
				// Rotate is shown for video thumbnails but cannot be pressed.
				RotateButton.interactable = false;
				ViewModeButton.interactable = true;
				SlideshowButton.interactable = _slideshowAvailable;
				PlayButton.interactable = true;
				break;
			case Context.VideoPlayer:
				ResetMenuButtons(_videoPlayerButtons);
				SetMenuPosition(Vector2.up * -250f);
				FileName.gameObject.SetActive(true);
				RewindButton.gameObject.SetActive(true);
				MenuPlayButton.gameObject.SetActive(true);
				FastForwardButton.gameObject.SetActive(true);
				VideoSliderUi.gameObject.SetActive(true);
				VolumeButton.gameObject.SetActive(true);
				MoreButton.gameObject.SetActive(true);
				VolumeButton.interactable = true;
				// The aspect ratio button appears only for the two stereo 3D layouts, top-bottom
				// and side-by-side.
				if (Viewer.CurrentViewMode == VRGallery.ViewMode.TopBottom3D ||
				    Viewer.CurrentViewMode == VRGallery.ViewMode.SideBySide3D)
				{
					AspectRatioButton.gameObject.SetActive(true);
				}
				else
				{
					AspectRatioButton.gameObject.SetActive(false);
				}

				// SetThumbs360Position hides the strip, so it stays hidden until SetViewMode
				// activates it for a 360 mode.
				SetThumbs360Position(Thumbs360Position.OutsideMenu);
				break;
			// Uses the same keep-list as VideoPlayer but clears the times and sliders to
			// placeholders and shows the pause sprite. AspectRatioButton is on the keep-list and
			// is neither shown nor hidden here, so it keeps its previous state, and the thumbnails
			// are not reparented.
			case Context.StoryPlayer:
				ResetMenuButtons(_videoPlayerButtons);
				SetMenuPosition(Vector2.up * -250f);
				CurrentTime.text = "--:--";
				TotalTime.text = "--:--";
				VideoSlider.value = 0f;
				VideoBufferSlider.value = 0f;
				FileName.gameObject.SetActive(true);
				RewindButton.gameObject.SetActive(true);
				MenuPlayButton.gameObject.SetActive(true);
				MenuPlayImage.sprite = Pause;
				FastForwardButton.gameObject.SetActive(true);
				VideoSliderUi.gameObject.SetActive(true);
				VolumeButton.gameObject.SetActive(true);
				MoreButton.gameObject.SetActive(true);
				VolumeButton.interactable = true;
				break;
			case Context.Slideshow:
				ResetMenuButtons(_slideshowButtons);
				// Restores the normal play sprite in case a 360 view mode had switched it to
				// Play360.
				SetPlayIcon(VRGallery.PlayIcon.PlayNormal);
				PlayButton.gameObject.SetActive(true);
				break;
			default:
				// Unrecognised contexts behave like Viewer.
				goto case Context.Viewer;
		}
	}

	private void SetMenuPosition(Vector2 anchoredPosition)
	{
		MainMenuGroup.anchoredPosition = anchoredPosition;
	}

	/// <summary>
	/// Always hides the strip first, so the caller must reactivate it. InsideMenu does not touch
	/// size or position, so they keep whatever the last OutsideMenu call set, for example 164 by
	/// 24.
	/// </summary>
	public void SetThumbs360Position(Thumbs360Position position)
	{
		Thumbs360.gameObject.SetActive(false);
		switch (position)
		{
			case Thumbs360Position.OutsideMenu:
				Thumbs360.SetParent(Thumbs360BottomParent);
				Thumbs360Background.enabled = true;
				Thumbs360.sizeDelta = new Vector2(164f, 24f);
				// Zeroes the local position after reparenting so the strip sits at the new
				// parent's origin.
				Thumbs360.localPosition = new Vector2(0f, 0f);
				Thumbs360Layout.padding.left = 2;
				break;
			case Thumbs360Position.InsideMenu:
				Thumbs360.SetParent(Thumbs360NormalParent);
				Thumbs360Background.enabled = false;
				Thumbs360Layout.padding.left = 0;
				break;
			default:
				goto case Thumbs360Position.InsideMenu;
		}
	}

	/// <summary>
	/// Buttons disabled here are only re-enabled by a later SetContext that sets them interactable
	/// again.
	/// </summary>
	public void SetViewMode(VRGallery.ViewMode viewMode)
	{
		switch (viewMode)
		{
			case VRGallery.ViewMode.Normal360:
			case VRGallery.ViewMode.SideBySide360:
			case VRGallery.ViewMode.TopBottom360:
				// 360 modes show the thumbnail strip and remove the reorient, brightness and
				// rotate buttons entirely.
				Thumbs360.gameObject.SetActive(true);
				ReorientButton.gameObject.SetActive(false);
				BrightnessButton.gameObject.SetActive(false);
				RotateButton.gameObject.SetActive(false);
				SetPlayIcon(VRGallery.PlayIcon.Play360);
				break;
			case VRGallery.ViewMode.SurroundShot:
				// Surround shots keep these buttons visible but make them unpressable.
				ReorientButton.interactable = false;
				BrightnessButton.interactable = false;
				RotateButton.interactable = false;
				SetPlayIcon(VRGallery.PlayIcon.PlayNormal);
				break;
			default:
				SetPlayIcon(VRGallery.PlayIcon.PlayNormal);

				VRGallery.Media current = (VRGallery.Media)Viewer.CurrentFile;
				// GIF images cannot have their filter, view mode or rotation changed.
				if (current is Models.Content.File.TexturedFile.Media.Image.Gif) {
					FilterModeButton.interactable = false;
					ViewModeButton.interactable = false;
					RotateButton.interactable = false;
				}
				break;
		}
	}

	public void ResetPlayIcon()
	{
		_currentPlayIcon = Play;
		PlayImage.sprite = _currentPlayIcon;
	}

	public void ChangePlayIcon(bool isPlaying)
	{
		// While playing, the pause sprite is shown. Otherwise the stored mode sprite is used, so
		// after SetPlayIcon(Play360) a stop shows Play360 rather than Play.
		PlayImage.sprite = isPlaying ? Pause : _currentPlayIcon;
	}

	public void ChangeVideoMenuPlayIcon(bool isPlaying)
	{
		// The in-menu video button always uses the plain Play sprite, never the 360 variant.
		MenuPlayImage.sprite = isPlaying ? Pause : Play;
	}

	/// <summary>
	/// Stores the chosen sprite and shows it at once in the not-playing state.
	/// </summary>
	private void SetPlayIcon(VRGallery.PlayIcon icon)
	{
		switch (icon)
		{
			case VRGallery.PlayIcon.Play360:
				_currentPlayIcon = Play360;
				ChangePlayIcon(false);
				break;
			case VRGallery.PlayIcon.PlayNormal:
			default:
				_currentPlayIcon = Play;
				ChangePlayIcon(false);
				break;
		}
	}

	public void SetAspectRatioIcon(VRGallery.AspectRatio ratio)
	{
		switch (ratio)
		{
			// None leaves the current sprite unchanged, and any undefined value throws.
			case VRGallery.AspectRatio.None:
				break;
			case VRGallery.AspectRatio.X1:
				AspectRatioImage.sprite = X1Sprite;
				break;
			case VRGallery.AspectRatio.X2:
				AspectRatioImage.sprite = X2Sprite;
				break;
			default:
				throw new ArgumentOutOfRangeException("ratio", ratio, null);
		}
	}

	private void ResetMenuButtons(List<CustomButton> excludeButtons = null)
	{
		//These UI elements are always deactivated when calling this method
		if (_allButtons == null)
		{
			// Only the first call populates the lists, and later calls reuse them.
			PopulateButtons();
		}

		// For example, with _slideshowButtons, 13 of the 14 buttons are hidden and PlayButton is
		// left as it was, not activated.
		foreach (CustomButton button in _allButtons)
		{
			//Excluded buttons are not deactivated
			if (excludeButtons != null && excludeButtons.Contains(button))
			{
				continue;
			}

			button.gameObject.SetActive(false);
		}

		VideoSliderUi.gameObject.SetActive(false);
		VideoSliderUi.gameObject.SetActive(false);
		BrightnessMenuLayoutGroup.gameObject.SetActive(false);
		FileName.gameObject.SetActive(false);
		// Clears any highlight left on the brightness control by the brightness contexts.
		BrightnessSelectionEffect.SetNormalState();
		Thumbs360.gameObject.SetActive(false);
	}

	public void SetBrightnessIcon(BrightnessIcon icon)
	{
		switch (icon)
		{
			case BrightnessIcon.NoBrightness:
				BrightnessImage.sprite = NoBrightness;
				break;
			case BrightnessIcon.Standard:
				BrightnessImage.sprite = Brightness;
				break;
			default:
				// Undefined values fall back to the standard brightness sprite.
				goto case BrightnessIcon.Standard;
		}
	}
}
