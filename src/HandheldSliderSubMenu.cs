/*
 * While the headset is mounted, the child slider is nudged every frame by one hundredth of the
 * vertical scroll delta.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class HandheldSliderSubMenu : HandheldSubMenu {
    [SerializeField] private CustomSlider slider;

    public override void PopulateOnInspector() {
        base.PopulateOnInspector();
        slider = GetComponentInChildren<CustomSlider>(true);
    }

    private void Update() {
        if (HMD.Mounted) {
            slider.value += InputManager.scrollDelta.y * 0.01f;
        }
    }
}
