/*
 * Turns a pointer press on the fast-forward button into either a click flag or a long-press flag
 * on PlayerMenu, split at one second after press-down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FastForwardDoubleSpeed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    float _startTime;

    public void OnPointerDown(PointerEventData eventData)
    {
        _startTime = Time.time;
        Invoke("LongPress", 1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PlayerMenu.FastForwardLongPress = false;
        // A press at 10.0 released at 10.4 gives 0.4, which counts as a click, and the pending
        // LongPress is cancelled below.
        if (Time.time - _startTime < 1f)
            PlayerMenu.FastForwardButtonClicked = true;

        CancelInvoke();
    }

    void LongPress()
    {
        PlayerMenu.FastForwardLongPress = true;
    }

    private void OnDisable()
    {
        PlayerMenu.FastForwardLongPress = false;
        CancelInvoke();
    }
}
