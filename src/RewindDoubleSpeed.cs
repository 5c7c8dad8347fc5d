/*
 * Turns a pointer press on the rewind button into a click flag if it is released within one
 * second, or a long-press flag on PlayerMenu once that second passes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RewindDoubleSpeed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    float _startTime;

    public void OnPointerDown(PointerEventData eventData)
    {
        _startTime = Time.time;
        Invoke("LongPress", 1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PlayerMenu.RewindLongPress = false;
        if (Time.time - _startTime < 1f)
            PlayerMenu.RewindButtonClicked = true;

        CancelInvoke();
    }

    void LongPress()
    {
        PlayerMenu.RewindLongPress = true;
    }

    private void OnDisable()
    {
        // Clears the flag and the pending timer if the button is disabled mid-press.
        PlayerMenu.RewindLongPress = false;
        CancelInvoke();
    }
}
