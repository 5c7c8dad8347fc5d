/*
 * Runs the handheld radial menu: it builds the list of actions from the current view mode and menu
 * type and hands it to HandheldMenuView. Show attaches the menu root to the input pivot and
 * disables the smooth pointer. Button clicks only raise static flags on HandHeld for other code to
 * act on. An Invoke timer, restarted by each interaction, raises HandHeld.AutoHideTimeout after
 * _autoHideTime seconds. Volume slider moves are written to PlatformService through coroutines,
 * and PlatformService's change callback syncs the slider back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solutions.InputManager.Scripts;
using Solutions.Platforms;
using Solutions.SAnalytics;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.Events;

public class HandheldMenuController : ViewController {
    public enum MenuType {
        None,
        ViewerMenu,
        VideoMenu,
        StoryMenu,
        AllDemo
    }

    public const bool UsingDualHand = false;

    [SerializeField] private float _autoHideTime = 5f;
    [SerializeField] private Transform _rootTransform;
    private VRGallery.ViewMode _currentViewMode;
    private bool _triggered = true;
    private List<HandheldMenuView.ButtonAction> _actions;

    private float _currentVolume;

    private float _startTime;
    [SerializeField] private HandheldMenuView _view;

    private void Awake() {
        _view.VolumeSlider.onValueChanged.AddListener(ChangeVolume);
        _view.VolumeSlider.value = PlatformService.Volume;
        _view.BrightnessSlider.onValueChanged.AddListener(OnBrightnessChange);
    }

    private void ChangeVolume(float volume) {
        if (_currentVolume != volume) {
            // Cancels any pending write and delayed UI re-enable, so during a fast drag only the
            // latest value is written: moving 0.3, 0.5, 0.7 within 0.1 s writes just 0.7.
            StopAllCoroutines();
            _currentVolume = volume;
            StartCoroutine(DelayedUpdateVolume(volume));
        }

        // Zero always shows the mute sprite. Leaving zero restores the low-sound sprite only if
        // mute was showing, and other sprites are left alone.
        if (_view.VolumeSlider.value == 0f) {
            _view.LeftIconVolumeSlider.sprite = _view.MuteImage;
        } else if (_view.LeftIconVolumeSlider.sprite == _view.MuteImage) {
            _view.LeftIconVolumeSlider.sprite = _view.LowSoundImage;
        }
    }

    /// <summary>
    /// The platform volume UI stays disabled from before the write until 0.5 s after it, so a
    /// slider change does not also raise the platform's own volume display.
    /// </summary>
    private IEnumerator DelayedUpdateVolume(float volume) {
        DisableVolumeUi();
        yield return new WaitForSeconds(0.1f);
        PlatformService.Volume = volume;
        yield return new WaitForSeconds(0.5f);
        EnableVolumeUi();
    }

    private void DisableVolumeUi() {
        PlatformService.SetVolumeUiActive(false);
    }

    private void EnableVolumeUi(float delay = 0f) {
        if (delay <= 0f) {
            PlatformService.SetVolumeUiActive(true);
        } else {
            // This also cancels a pending DelayedUpdateVolume, because both share this
            // MonoBehaviour's coroutines.
            StopAllCoroutines();
            StartCoroutine(EnableVolumeUiDelayed(delay));
        }
    }

    private IEnumerator EnableVolumeUiDelayed(float delay) {
        yield return new WaitForSeconds(delay);
        EnableVolumeUi();
    }

    /// <summary>
    /// Runs when PlatformService reports a volume change, and syncs the slider only while the
    /// Volume sub menu is open. _currentVolume is set first, so the slider assignment reaches
    /// ChangeVolume with an equal value and does not start another write.
    /// </summary>
    private void OnVolumeChange() {
        _currentVolume = PlatformService.Volume;
        if (_view.Action == HandheldMenuView.ButtonAction.Volume &&
            _view.SelectedButton.IsSubMenuOpen) {
            DisableVolumeUi();
            _view.VolumeSlider.value = _currentVolume;
            EnableVolumeUi(0.5f);
        }
    }

    /// <summary>
    /// Writes through the out parameter into whichever static HandHeld flag the caller passes.
    /// </summary>
    private static void SetClickTrigger(out bool trigger) {
        trigger = true;
    }

    private void OnBrightnessChange(float value) {
        Brightness.BrightnessValue = value;
        Brightness.BrightnessChangedValue = true;
    }

    public void SetButtonPressed() {
        _view.SetButtonPressed();
    }

    public void ClickInSelectedButton() {
        // Acts only on the frame the primary action is released and only if the selected button is
        // interactable; each accepted click also restarts auto-hide.
        if (!InputManager.PrimaryActionUp || !_view.SelectedButton.IsIteractable())
            return;
        StartAutoHide();
        switch (_view.Action) {
            case HandheldMenuView.ButtonAction.Slideshow:
                SetClickTrigger(out HandHeld.SlideshowButtonClicked);
                break;
            case HandheldMenuView.ButtonAction.Reposition:
                SetClickTrigger(out HandHeld.ReorientButtonClicked);
                break;
            case HandheldMenuView.ButtonAction.GalleryHome:
                SetClickTrigger(out HandHeld.HomeButtonClicked);
                break;
            case HandheldMenuView.ButtonAction.BackgroundBrightness:
                SetClickTrigger(out HandHeld.BrightnessButtonClicked);
                break;
            case HandheldMenuView.ButtonAction.Rotate:
                SetClickTrigger(out HandHeld.RotateButtonClicked);
                break;
            case HandheldMenuView.ButtonAction.Volume:
                SetClickTrigger(out HandHeld.VolumeButtonClicked);
                break;
            default:
                // Every ButtonAction needs a case here; an action without one throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    public void SelectButton() {
        _view.SelectButton();
    }

    public void OpenSubMenu() {
        // Auto-hide stays cancelled while a sub menu is open; CloseSubMenu restarts it.
        CancelInvoke(nameof(HandHeldTimeout));
        _view.OpenSubMenu();
    }

    public override void Hide(bool fade = true, UnityAction callback = null) {
        CancelInvoke(nameof(HandHeldTimeout));
        // After the base fade finishes, the menu is reset instantly and the pointer re-enabled,
        // then the caller's callback runs.
        base.Hide(fade, () => {
            CloseMenuInstantly();
            callback?.Invoke();
        });
    }

    public void CloseSubMenu() {
        StartAutoHide();
        _view.CloseSubMenu();
        _view.HighlightButton();
    }

    private void OpenMenu() {
        SAnalytics.RegisterEvent(GalleryEvents.HandheldMenuOpen.CachedEvent);
        StartAutoHide();
        // Parenting to the pivot with zero local pose makes the menu follow the handheld pivot
        // exactly.
        _rootTransform.SetParent(InputManager.handheldMenuPivot);
        _rootTransform.localPosition = Vector3.zero;
        _rootTransform.localRotation = Quaternion.identity;
        SmoothPointer.PointerEnabled = false;
    }

    public void Show(int listSize) {
        // Without a handheld pivot nothing happens, not even the analytics event.
        if (!InputManager.hasHandleheldPivot) return;
        OpenMenu();
        SetupHandheldButtons(listSize);
        _view.OpenMenu(_actions.ToArray());
        _view.ActivateMenuButtons(_actions.ToArray());
    }

    /// <summary>
    /// Order in these lists does not decide which buttons appear: the view matches each action by
    /// its enum value and lays the buttons out by their rotation.
    /// </summary>
    public void SetupContext(VRGallery.ViewMode viewMode) {
        switch (viewMode) {
            case VRGallery.ViewMode.SurroundShot:
                _actions = new List<HandheldMenuView.ButtonAction> {
                    HandheldMenuView.ButtonAction.GalleryHome,
                    HandheldMenuView.ButtonAction.Slideshow,
                };
                break;
            case VRGallery.ViewMode.Normal360:
            case VRGallery.ViewMode.SideBySide360:
            case VRGallery.ViewMode.TopBottom360:
                _actions = new List<HandheldMenuView.ButtonAction> {
                    HandheldMenuView.ButtonAction.GalleryHome,
                    HandheldMenuView.ButtonAction.Slideshow,
                    HandheldMenuView.ButtonAction.Volume
                };
                break;
            default:
                _actions = new List<HandheldMenuView.ButtonAction> {
                    HandheldMenuView.ButtonAction.Reposition,
                    HandheldMenuView.ButtonAction.GalleryHome,
                    HandheldMenuView.ButtonAction.BackgroundBrightness,
                    HandheldMenuView.ButtonAction.Volume,
                    HandheldMenuView.ButtonAction.Rotate,
                    HandheldMenuView.ButtonAction.Slideshow,
                };
                break;
        }
    }

    private void SetupHandheldButtons(int listSize) {
        // The list is rebuilt on every Show, so removals from an earlier Show do not carry over.
        SetupContext(Viewer.CurrentViewMode);
        switch (HandHeld.CurrentMenuType) {
            case MenuType.None:
                break;
            case MenuType.ViewerMenu:
                if (Viewer.CurrentFile is VRGallery.Video || Viewer.CurrentFile is Models.Content.File.TexturedFile.Media.Image.Gif) {
                    _actions.Remove(HandheldMenuView.ButtonAction.Rotate);
                }

                // Slideshow needs at least two items; with a listSize of 1 it is dropped.
                if (listSize < 2) {
                    _actions.Remove(HandheldMenuView.ButtonAction.Slideshow);
                }

                _actions.Remove(HandheldMenuView.ButtonAction.Volume);
                break;
            case MenuType.VideoMenu:
            case MenuType.StoryMenu:
                // Video and story menus keep Volume but drop Rotate and Slideshow; MenuType.None
                // keeps the full list for the view mode.
                _actions.Remove(HandheldMenuView.ButtonAction.Rotate);
                _actions.Remove(HandheldMenuView.ButtonAction.Slideshow);
                break;
        }
    }


    public void CloseMenuInstantly() {
        _view.DisableHandHeld();
        SmoothPointer.PointerEnabled = true;
    }

    public void CloseMenu() {
        _view.FinishFade();
        _view.CloseMenu();
    }

    public void SelectOption(bool isRight) {
        StartAutoHide();
        _view.SelectOption(isRight);
    }

    public void RefreshBrightnessSlider() {
        // PlayerPrefs.GetFloat returns 0 when "Brightness" has never been saved, so the slider
        // then starts at 0.
        _view.BrightnessSlider.value = PlayerPrefs.GetFloat("Brightness");
    }

    public void RefreshVolumeSlider() {
        // Replaces any earlier handler, so only this controller hears platform volume changes from
        // here on.
        PlatformService.OnVolumeChange = OnVolumeChange;
        _view.VolumeSlider.value = PlatformService.Volume;
    }

    public void StartAutoHide() {
        CancelInvoke(nameof(HandHeldTimeout));
        // Each call pushes the timeout a full _autoHideTime (5 s by default) into the future.
        Invoke(nameof(HandHeldTimeout), _autoHideTime);
    }

    private void HandHeldTimeout() {
        CancelInvoke(nameof(HandHeldTimeout));
        // Only raises the flag; hiding the menu is left to whatever reads
        // HandHeld.AutoHideTimeout.
        HandHeld.AutoHideTimeout = true;
    }

    protected override View GetView() {
        return _view;
    }
}
