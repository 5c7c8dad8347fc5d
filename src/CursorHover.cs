/*
 * Pointer-event component that switches the cursor state on enter and exit whenever the optional
 * isValid check is absent or returns true.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CursorHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public CursorController.State enterState = CursorController.State.Hovering;
    /// <summary>
    /// Left unset, it defaults to Idle, the enum's zero value.
    /// </summary>
    public CursorController.State exitState;
    public CheckValidDelegate isValid;

    //
    // Pointer Logic
    //
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // No object is passed, so CurrentObject becomes null on a real state change.
        if (isValid == null || (isValid != null && isValid()))
            CursorController.SetState(enterState);
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (isValid == null || (isValid != null && isValid()))
            CursorController.SetState(exitState);
    }

    public delegate bool CheckValidDelegate();
}
