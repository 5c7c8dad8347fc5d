/*
 * Switches pointer tweaks while hovered: an activating toggle turns aim assist and smoothing on
 * and leaves them on after exit, while a deactivating one turns both off.
 */
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;

public class TweakToggle : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool activate;

    public void OnPointerEnter(PointerEventData eventData)
    {
        SmoothPointer.DisableSmoothness = !activate;
        AimAssistArea.AssistantsEnable = activate;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!activate)
        {
            SmoothPointer.DisableSmoothness = !activate;
            AimAssistArea.AssistantsEnable = activate;
        }
    }
}
