/*
 * A view that belongs to the nearest HandheldButton above it. Inspector population finds that
 * button and leaves the view hidden. In Awake, the button's click is hooked up to toggle the view.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HandheldSubMenu : View {
    [SerializeField] private HandheldButton _parentButton;

    public override void PopulateOnInspector() {
        base.PopulateOnInspector();
        _parentButton = GetComponentsInParent<HandheldButton>(true).FirstOrDefault();
        gameObject.SetActive(true);
        HideInstantly();
    }

    protected override void Awake() {
        base.Awake();
        // Requires _parentButton to have been set by PopulateOnInspector.
        _parentButton.AddListener(ToggleSubMenu);
    }

    private void ToggleSubMenu() {
        Toggle();
    }
}
