/*
 * Wires the menu view's buttons and sliders to static click flags and shared brightness state. It
 * also exposes setters that switch the menu between viewer, video, story and slideshow contexts
 * and keep its icons, times and sliders in step with playback. Clicks are not handled here: each
 * listener only writes true into a static flag, and nothing in this class sets those flags back to
 * false. Brightness has two inputs that meet at the slider: the up and down buttons move the
 * slider, and the slider's change event writes the shared Brightness values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Solutions.ContentManaging.Models;
using Solutions.InspectorPopulable;

public class MenuController : ViewController
{
    [SerializeField] private MenuView _view;

    protected override View GetView()
    {
        return _view;
    }

    private void Awake()
    {
        // Each lambda passes a different static bool by reference, so one helper serves every
        // button. The viewer, player and close flags live on separate types.
        _view.BrightnessButton.onClick.AddListener(() => SetClickTrigger(out ViewerMenu.BrightnessButtonClicked));
        _view.ViewModeButton.onClick.AddListener(() => SetClickTrigger(out ViewerMenu.ViewModeButtonClicked));
        _view.FilterModeButton.onClick.AddListener(() => SetClickTrigger(out ViewerMenu.FilterButtonClicked));
        _view.RotateButton.onClick.AddListener(() => SetClickTrigger(out ViewerMenu.RotateClicked));
        _view.SlideshowButton.onClick.AddListener(() => SetClickTrigger(out ViewerMenu.SlideshowButtonClicked));
        _view.ReorientButton.onClick.AddListener(() => SetClickTrigger(out ViewerMenu.ReorientButtonClicked));
        _view.PlayButton.onClick.AddListener(() => SetClickTrigger(out ViewerMenu.PlayButtonClicked));

        _view.MenuPlayButton.onClick.AddListener(() => SetClickTrigger(out PlayerMenu.PlayPauseButtonClicked));
        _view.MoreButton.onClick.AddListener(() => SetClickTrigger(out PlayerMenu.MoreMenuButtonClicked));
        _view.VolumeButton.onClick.AddListener(() => SetClickTrigger(out PlayerMenu.VolumeButtonClicked));

        _view.CloseButton.onClick.AddListener(() => SetClickTrigger(out Close.CloseButtonClicked));

        // These buttons never touch Brightness directly. They nudge the slider, whose
        // onValueChanged listener does the write, so button presses and drags share one path.
        _view.BrightnessUpButton.onClick.AddListener(IncBrightness);
        _view.BrightnessDownButton.onClick.AddListener(DecBrightness);

        _view.BrightnessSlider.onValueChanged.AddListener(OnBrightnessChanged);

        _view.AspectRatioButton.onClick.AddListener(() => SetClickTrigger(out PlayerMenu.AspectRatioButtonClicked));
    }

    public void SetAspectRatio(VRGallery.AspectRatio ratio)
    {
        _view.SetAspectRatioIcon(ratio);
    }

    public double GetProgressBarValue()
    {
        return _view.VideoSlider.value;
    }

    public void ResetAspectRatioIcon()
    {
        SetAspectRatio(Player.CurrentAspectRatio);
    }

    private void DecBrightness()
    {
        // Unity's Slider clamps value to its min/max range. At the minimum, further presses leave
        // the value unchanged and fire no change event.
        _view.BrightnessSlider.value -= 0.1f;
    }

    private static void OnBrightnessChanged(float value)
    {
        // Stores the new value and raises the changed flag. The method is static, reads no view
        // state, and leaves the flag set.
        Brightness.BrightnessValue = value;
        Brightness.BrightnessChangedValue = true;
    }

    private void IncBrightness()
    {
        _view.BrightnessSlider.value += 0.1f;
    }

    private static void SetClickTrigger(out bool trigger)
    {
        trigger = true;
    }

    public void SetContext(MenuView.Context context)
    {
        _view.SetContext(context);
    }

    public void RefreshBrightnessSlider()
    {
        // PlayerPrefs.GetFloat returns 0 when the "Brightness" key is absent. Assigning the slider
        // fires OnBrightnessChanged when the value differs, so this refresh also rewrites the
        // shared Brightness state.
        float brightness = PlayerPrefs.GetFloat("Brightness");
        _view.BrightnessSlider.value = brightness;
    }

    public void SetupSlideshowMenu()
    {
        _view.SetContext(MenuView.Context.Slideshow);
        ChangePlayViewState(true);
    }

    public void SetupViewerMenu(Content file, VRGallery.ViewMode viewMode, int listSize)
    {
        _view.SetMenuText(file.DisplayName);
        // The slideshow option needs at least two items: a list of 2 enables it, and a list of 1
        // or 0 disables it.
        _view.SetSlideshowAvailable(listSize >= 2);
        // Videos get the VideoPlayer context. Every other content type gets Viewer.
        _view.SetContext(file is VRGallery.Video ? MenuView.Context.VideoPlayer : MenuView.Context.Viewer);
        _view.SetViewMode(viewMode);
    }

    public void SetupStoryMenu(Content file)
    {
        _view.SetMenuText(file.DisplayName);
        _view.SetContext(MenuView.Context.StoryPlayer);
    }

    public void SetupVideoMenu(Content file, VRGallery.ViewMode viewMode)
    {
        ResetAspectRatioIcon();
        _view.SetMenuText(file.DisplayName);
        _view.SetContext(MenuView.Context.VideoPlayer);
        _view.SetViewMode(viewMode);
    }

    public void SetDoubleSpeedIcon(bool fastForward)
    {
        // Only one image is switched to the double-speed sprite and the other keeps its sprite.
        // ResetPlaybackSpeedIcons restores both.
        if (fastForward)
            _view.FastForwardImage.sprite = _view.DoubleSpeed;
        else
            _view.RewindImage.sprite = _view.DoubleSpeed;
    }

    public void UpdateBrightnessIcon(float value)
    {
        // Zero or any negative value shows the no-brightness icon, and anything above zero shows
        // the standard one.
        _view.SetBrightnessIcon(value <= 0f ? MenuView.BrightnessIcon.NoBrightness : MenuView.BrightnessIcon.Standard);
    }

    public void UpdateVideoProgress(double currentTime, double totalTime, bool isSeek)
    {
        _view.CurrentTime.text = Utils.FormatTime(currentTime);
        _view.TotalTime.text = Utils.FormatTime(totalTime);
        // Example: 30 s of 120 s gives 0.25. When both times are 0 the division is 0/0 and gives
        // NaN, which the check below rejects, so the slider keeps its value.
        var progress = (float)(currentTime / totalTime);

        // During a seek the time labels still update but the slider is left alone, so the user's
        // drag is not overwritten.
        if (!double.IsNaN(progress) && !isSeek)
        {
            _view.VideoSlider.value = progress;
        }
    }

    public void UpdateVideoBufferProgress(double totalTime, double bufferTime)
    {
        // Same ratio rule as playback progress: 60 of 120 buffered gives 0.5, while 0/0 gives NaN
        // and leaves the buffer slider unchanged.
        var progress = (float)(bufferTime / totalTime);

        if (!double.IsNaN(progress))
        {
            _view.VideoBufferSlider.value = progress;
        }
    }

    public void Toggle()
    {
        if (isActiveAndEnabled)
            Hide();
        else
            Show();
    }

    public void SetFilterAvailable(bool available)
    {
        _view.SetFilterAvailable(available);
    }

    public void ChangePlayViewState(bool isPlaying)
    {
        _view.ChangePlayIcon(isPlaying);
    }

    public void ChangeVideoMenuPlayIcon(bool isPlaying)
    {
        _view.ChangeVideoMenuPlayIcon(isPlaying);
    }

    public void SetButtonsInteractable(bool value)
    {
        _view.MoreButton.interactable = value;
        _view.VolumeButton.interactable = value;
        _view.MenuPlayButton.interactable = value;
        _view.VideoSlider.enabled = value;
        _view.VideoSlider.interactable = value;
        // Disabling also hides the 360 thumbnails object, but enabling leaves that object as it
        // is.
        if (!value)
        {
            _view.Thumbs360.gameObject.SetActive(value);
        }
    }

    public void SetFileName(string fileName)
    {
        _view.FileName.text = fileName;
    }

    public void SetAlpha(float alpha)
    {
        _view.SetAlpha(alpha);
    }

    public void RemoveSliderListeners()
    {
        // RemoveAllListeners drops only listeners added from code, so handlers wired in the
        // Inspector stay. SetSliderListeners adds on top of whatever remains, so calling this
        // first avoids stacking handlers.
        _view.VideoSlider.onValueChanged.RemoveAllListeners();
    }

    public void SetSliderListeners(UnityAction<float> action)
    {
        _view.VideoSlider.onValueChanged.AddListener(action);
    }

    public void SetVideoSlider(float value)
    {
        _view.VideoSlider.value = value;
    }

    public void SetVideoBufferSlider(float value)
    {
        _view.VideoBufferSlider.value = value;
    }

    public Text GetCurrentTime()
    {
        return _view.CurrentTime;
    }

    public void ResetPlaybackSpeedIcons()
    {
        _view.RewindImage.sprite = _view.RewindSprite;
        _view.FastForwardImage.sprite = _view.FastForwardSprite;
    }

    public void ResetAspectRatio()
    {
        _view.AspectRatioImage.sprite = _view.X2Sprite;
    }

    public void ResetVideoProgress()
    {
        _view.CurrentTime.text = "--:--";
        _view.TotalTime.text = "--:--";
        _view.VideoSlider.value = 0f;
        _view.VideoBufferSlider.value = 0f;
    }

    public float GetSliderValue()
    {
        return _view.VideoSlider.value;
    }
}
