/*
 * Drives one button of the handheld radial menu by setting named triggers on its CustomAnimator.
 * On select or hover it pushes its translated title through a static callback shared by all
 * buttons, and clears it on deselect or exit. A SubMenu-type button also owns a HandheldSubMenu
 * that it fades in and out. PopulateOnInspector wires the BG, Icon and sub menu from child
 * objects, and ResetZPosition records the local Z on its first call and restores it on later
 * calls.
 */
using System;
using System.Collections;
using Solutions.CustomAnimator;
using Solutions.InspectorPopulable;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(CustomButton))]
[RequireComponent(typeof(CustomAnimator))]
public class HandheldButton : MonoBehaviour, IInspectorPopulable, IPointerEnterHandler, IPointerExitHandler {
    private const string HighlightedAnim = "Highlighted";
    private const string PressedAnim = "Pressed";
    private const string NormalAnim = "Normal";

    private enum ButtonType {
        Button,
        SubMenu,
    }

    public delegate void StringDelegate(string str);

    public HandheldMenuView.ButtonAction Action;
    public View View;

    /// <summary>
    /// Shared by every button and invoked without a null check, so a handler (HandheldMenuView adds
    /// one in Awake) must exist before any button is selected, deselected or hovered.
    /// </summary>
    public static StringDelegate CenterTitleAction;
    
    /// <summary>
    /// NaN marks that no Z position has been recorded yet.
    /// </summary>
    private float _initialZPosition = float.NaN;

    [SerializeField] private string _centerTitleTranslationKey;
    [SerializeField] private ButtonType _type;
    [SerializeField] private Transform _icon;
    [SerializeField] private HandheldSubMenu _subMenu;
    [SerializeField] private Image _bg;
    [SerializeField] private CustomAnimator _anim;

    [SerializeField] private CustomButton _btn;


    public bool IsSubMenuOpen => _subMenu != null && _subMenu.isVisible;

    private void Awake() {
        // Pointer hits count only where the BG image's alpha is at least 0.5, so transparent parts
        // of the sprite don't catch rays.
        _bg.alphaHitTestMinimumThreshold = 0.5f;
        // The key is replaced by its translation, so after Awake this field holds display text,
        // not the key.
        _centerTitleTranslationKey = I18N.Get(_centerTitleTranslationKey);
    }

    public bool IsIteractable() {
        return _btn.interactable;
    }

    public void SetIteractable(bool iteractable) {
        _btn.interactable = iteractable;
    }

    public void PopulateOnInspector() {
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).name == "BG") {
                _bg = transform.GetChild(i).GetComponent<Image>();
            } else if (transform.GetChild(i).name == "Icon") {
                _icon = transform.GetChild(i);
            } else if ((_type == ButtonType.SubMenu && transform.GetChild(i).GetComponent<HandheldSubMenu>())) {
                _subMenu = transform.GetChild(i).GetComponent<HandheldSubMenu>();
            }
        }

        _anim = GetComponent<CustomAnimator>();
        _btn = GetComponent<CustomButton>();
    }

    [ContextMenu("Update Icon Rotation")]
    public void UpdateIconRotation() {
        // The grandparent serves as the reference frame, so the icon keeps that frame's
        // orientation even though SetButtonAngle rolls the button itself.
        var currentView = transform.parent.parent;
        _icon.transform.rotation = Quaternion.LookRotation(currentView.forward, currentView.up);
    }

    public void Highlight() {
        _anim.SetTrigger(HighlightedAnim);
    }

    public void Deselect() {
        EmptyCenterTitle();
        if (_type == ButtonType.SubMenu && (!_subMenu.isHidden)) {
            _subMenu.FadeOut();
        }

        _anim.SetTrigger(NormalAnim);
    }

    public void Select() {
        SetCenterTitle();
        _anim.SetTrigger(HighlightedAnim);
    }

    public void CloseSubMenu() {
        _subMenu.FadeOut();
    }

    public void CloseSubMenuInstantly() {
        if (_subMenu != null)
            _subMenu.HideInstantly();
    }

    public void OpenSubMenu() {
        _subMenu.FadeIn();
    }

    private void SetCenterTitle() {
        CenterTitleAction(_centerTitleTranslationKey);
    }

    private static void EmptyCenterTitle() {
        CenterTitleAction(String.Empty);
    }

    public void Press() {
        StartCoroutine(PressDelayed());
    }

    private IEnumerator PressDelayed() {
        _anim.SetTrigger(PressedAnim);
        yield return new WaitForSeconds(0.1f);
        // After the 0.1 s press flash, plain buttons return to highlighted, as do sub menu buttons
        // whose sub menu is hiding. A sub menu that is opening leaves the button showing pressed.
        if ((_type == ButtonType.Button || _subMenu.isHiding)) {
            _anim.SetTrigger(HighlightedAnim);
        }
    }

    public void Toggle() {
        // Flips between pressed and highlighted based on the animator's last trigger, so a button
        // that was last pressed becomes highlighted, and any other state becomes pressed.
        _anim.SetTrigger(_anim.LastAnimation == PressedAnim ? HighlightedAnim : PressedAnim);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        SetCenterTitle();
    }

    public void OnPointerExit(PointerEventData eventData) {
        EmptyCenterTitle();
    }

    public void SetButtonPressed() {
        _anim.SetTrigger(PressedAnim);
    }

    public void AddListener(UnityAction action) {
        _btn.onClick.AddListener(action);
    }

    public void ResetZPosition() {
        if (float.IsNaN(_initialZPosition)) {
            _initialZPosition = transform.localPosition.z;
        } else {
            var localPosition = transform.localPosition;
            localPosition.z = _initialZPosition;
            transform.localPosition = localPosition;
        }
    }
}
