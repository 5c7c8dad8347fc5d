/*
 * Turns a short press and release outside the pointer-in area into Viewer.ClickedOut, which
 * ClickOutDecision then reads and clears. Update runs whichever handler _update holds:
 * CheckClickDown waits for a press, and CheckClickUp waits for its release. A short release
 * schedules ClickOut after the double-click delay. A second short release inside that delay
 * cancels it, so a double click does not raise the flag.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;
using UnityEngine.Events;
using VRGallery;

public class ClickOutDetector : MonoBehaviour
{
    public static bool Detect = true;
    private bool pointerDownOut;
    private float firstClick;
    private const float delay = 0.25f;
    private Vector2 touchPosition;
    private float pressTime;
    private UnityAction _update;

    /// <summary>
    /// True from the moment ClickOut is scheduled until it runs or a double click cancels it; while
    /// it is set, further single clicks schedule nothing.
    /// </summary>
    private bool _isExecuting;
    
    private void OnDisable()
    {
        // Clears the flag so that a click-out raised before disabling is not read later.
        Viewer.ClickedOut = false;
    }

    private void Awake()
    {
        _update = CheckClickDown;
    }
    
    private void CheckClickDown()
    {
        if (InputManager.ClickButtonDown && !PointerInDetector.PointerIn)
        {
            pointerDownOut = true;
            pressTime = Time.time;
            touchPosition = InputManager.TouchPosition;
            _update = CheckClickUp;
        }
    }
    
    private void CheckClickUp()
    {
        if (!InputManager.ClickButton)
        {
            // Presses held longer than 0.75 seconds are long clicks and are ignored, but the
            // handler still switches back to waiting for a press.
            var isLongClick = Time.time - pressTime > 0.75f;
            _update = CheckClickDown;

            if (isLongClick)
                return;
            
            Clicked();
        }
    }

    private void Clicked()
    {
        var isDoubleClick = Time.time - firstClick < delay;
        firstClick = Time.time;

        if (isDoubleClick)
        {
            _isExecuting = false;
            pointerDownOut = false;
            // Cancels the ClickOut that the first release scheduled.
            CancelInvoke();
        }
        else if (!_isExecuting)
        {
            _isExecuting = true;
            
            if (pointerDownOut
                && !PointerInDetector.PointerIn
                && !CursorController.Hovering()
                && Vector2.SqrMagnitude(InputManager.TouchPosition - touchPosition) <= 0.01f)
            {
                Invoke(nameof(ClickOut), delay);
            }
            else
            {
                _isExecuting = false;
            }

            pointerDownOut = false;    
        }
    }

    private void Update()
    {
        if (!Detect)
        {
            // Clearing this while detection is off means a press that began earlier cannot later
            // schedule a click-out.
            pointerDownOut = false;
            return;
        }
        
        _update();
    }

    private void ClickOut()
    {
        Viewer.ClickedOut = true;
        _isExecuting = false;
    }
}
