/*
 * Shows a subset of a fixed Buttons array chosen by the controller, matching each ButtonAction to
 * the button at that array index. The active buttons fade in one by one, 0.1 s apart, fanned 45
 * degrees apart around zero. Left/right selection then wraps through them. Buttons report their
 * titles through HandheldButton.CenterTitleAction, which this view hooks to its center text.
 * SelectedButton is set again only once the fade-in coroutine finishes, so OpenMenu and
 * ActivateMenuButtons come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solutions.SAnalytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class HandheldMenuView : View {
    public enum ButtonAction {
        Slideshow,
        Reposition,
        GalleryHome,
        BackgroundBrightness,
        Rotate,
        Volume
    }

    /// <summary>
    /// The position in this array must equal the ButtonAction value, because IsButtonInMenu
    /// compares the index with (int)action.
    /// </summary>
    [SerializeField] public HandheldButton[] Buttons;

    [SerializeField] private Text _centerTitle;

    private List<HandheldButton> _activedButtons = new List<HandheldButton>();


    public CustomSlider VolumeSlider;

    public CustomSlider BrightnessSlider;

    private int _selectedOption;

    private int _currentIndex;

    private HandheldMenuController.MenuType _currentMenu;

    public Image LeftIconVolumeSlider;

    public Sprite MuteImage;

    public Sprite LowSoundImage;

    public HandheldButton SelectedButton;

    private Vector2 _startTouch;

    private const float AngleDistance = 45f;

    private ButtonAction[] _currentMenuButtons;

    private void SetCenterTitle(string title) {
        _centerTitle.text = title;
    }

    private int TotalMenuItems => _currentMenuButtons.Length;

    public ButtonAction Action => SelectedButton.Action;

    protected override void Awake() {
        base.Awake();
        HandheldButton.CenterTitleAction += SetCenterTitle;
    }

    public void HighlightButton() {
        SelectedButton.Highlight();
    }

    public void SelectButton() {
        SelectedButton.Press();
        SAnalytics.RegisterEvent(GalleryEvents.HandheldSelectedMenu.ByMenu(SelectedButton.Action));
    }

    public void ToggleButton() {
        SelectedButton.Toggle();
    }

    public void DeselectButton() {
        SelectedButton.Deselect();
    }

    public void OpenSubMenu() {
        SelectedButton.OpenSubMenu();
    }

    public void CloseSubMenu() {
        SelectedButton.CloseSubMenu();
    }

    public void OpenMenu(ButtonAction[] buttons) {
        FadeIn();
        _currentMenuButtons = buttons;
    }

    public void CloseMenu() {
        FadeOut(DisableAllButtons);
    }
    
    private void DisableAllButtons() {
        foreach (HandheldButton button in Buttons) {
            button.CloseSubMenuInstantly();
            button.View.HideInstantly();
        }
    }

    public void DisableHandHeld() {
        gameObject.SetActive(false);
        DisableAllButtons();
    }

    public void SelectOption(bool isRight) {
        // Wraps in both directions: with 4 buttons, index 3 going right gives 4 % 4 = 0, and index
        // 0 going left gives -1 % 4 = -1 in C#, reset to 3.
        _currentIndex += isRight ? 1 : -1;
        _currentIndex %= _activedButtons.Count;
        if (_currentIndex < 0) {
            _currentIndex = _activedButtons.Count - 1;
        }
        HandheldButton nextButton = _activedButtons[_currentIndex];
        // SelectedButton only changes if nextButton is found in Buttons; the old button is
        // deselected before the new one is selected.
        foreach (HandheldButton button in Buttons) {
            if (button == nextButton) {
                if (SelectedButton != null) {
                    SelectedButton.Deselect();
                }

                button.Select();
                SelectedButton = button;
            }
        }
    }

    private void SelectFirstButton() {
        // Starts on the last entry of the rotation-sorted list, not the first.
        _currentIndex = _activedButtons.Count - 1;
        HandheldButton nextButton = _activedButtons[_currentIndex];
        nextButton.Select();
        SelectedButton = nextButton;
    }

    public void ActivateMenuButtons(ButtonAction[] menuButtons) {
        _activedButtons = new List<HandheldButton>();
        for (int i = 0; i < Buttons.Length; i++) {
            HandheldButton button = Buttons[i];
            bool isActiveBtn = IsButtonInMenu(i, menuButtons, out _);
            if (isActiveBtn) {
                _activedButtons.Add(button);
            }
        }

        if (SelectedButton != null) {
            DeselectButton();
        }

        StartCoroutine(EnableAllButtons());
    }

    private IEnumerator EnableAllButtons() {
        // Sorts by the z component of each button's local rotation quaternion, which orders
        // buttons by their current roll.
        _activedButtons.Sort((x, y) =>
            x.gameObject.transform.localRotation.z.CompareTo(y.gameObject.transform.localRotation.z)
        );
        // Centers the fan on zero: 3 buttons get -45, 0 and 45 degrees; 4 get -67.5, -22.5, 22.5
        // and 67.5.
        float angle = -(_activedButtons.Count - 1) * AngleDistance / 2f;
        foreach (var btn in _activedButtons) {
            SetButtonAngle(btn, angle);
            btn.ResetZPosition();
            btn.View.FadeIn(() => {
                // Once a button's view has faded in, its blocksRaycasts is turned off.
                SetBlocksRaycast(btn);
            });
            angle += AngleDistance;
            yield return new WaitForSeconds(0.1f);
        }
        SelectFirstButton();
    }

    private static void SetBlocksRaycast(HandheldButton button) {
        button.View.SetBlocksRaycasts(false);
    }

    private int[] GetIndexesOrder() {
        int totalSize = _activedButtons.Count;
        var indexes = new int[totalSize];
        indexes[0] = (_currentIndex - (totalSize - 1) / 2 + totalSize) % totalSize;
        for (int i = 1; i < totalSize; i++) {
            indexes[i] = (indexes[i - 1] + 1) % totalSize;
        }
        return indexes;
    }

    private static void SetButtonAngle(HandheldButton btn, float endAngle) {
        // Sets the whole Euler angle set, so any X or Y rotation is cleared and only the Z roll
        // remains.
        btn.transform.localEulerAngles = Vector3.forward * endAngle;
        btn.UpdateIconRotation();
    }

    /// <summary>
    /// Returns true when some menu action's numeric value equals this array index; buttonIndex
    /// gives that action's position in menuButtons, or -1.
    /// </summary>
    private static bool IsButtonInMenu(int index, ButtonAction[] menuButtons, out int buttonIndex) {
        for (int i = 0; i < menuButtons.Length; i++) {
            ButtonAction buttonType = menuButtons[i];
            if ((int)buttonType == index) {
                buttonIndex = i;
                return true;
            }
        }

        buttonIndex = -1;
        return false;
    }

    public void SetButtonPressed() {
        SelectedButton.SetButtonPressed();
    }
}
