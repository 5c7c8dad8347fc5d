/*
 * Tracks in a static flag whether the pointer is over this object. The flag is cleared on enable
 * and disable, so disabling the object while hovered does not leave it set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerInDetector : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public static bool PointerIn;

    private void OnEnable()
    {
        PointerIn = false;
    }

    private void OnDisable()
    {
        PointerIn = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        PointerIn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PointerIn = false;
    }
}
