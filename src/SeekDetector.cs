/*
 * Pointer handler that sets the shared seeking flag on press and clears it on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SeekDetector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Seek.IsSeeking = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Seek.IsSeeking = false;
    }
}
