/*
 * Turns a slider into a time bar spanning hourDuration hours, showing hh:mm:ss for both the set
 * position and the point under the pointer. Entering starts a per-frame coroutine that maps the
 * pointer onto the slider's long axis, and exiting stops it.
 */
using System;
using System.Collections;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class Timeline : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text hoverPosition;
    public Text actualPosition;
    public float hourDuration = 1f;

    private enum Axis
    {
        Horizontal,
        Vertical
    }

    private Slider slider;
    private RectTransform rect;
    private Vector2 lastPos = Vector2.zero;
    private Coroutine routine;
    private Camera cam;

    /// <summary>
    /// Length in seconds; the default 1 gives 3600.
    /// </summary>
    private float duration => hourDuration * 60 * 60;


    private void Awake()
    {
        rect = transform as RectTransform;
        slider = GetComponent<Slider>();

        // Runs the slider's registered listeners once so they reflect its starting value before
        // any change.
        slider.onValueChanged.Invoke(slider.value);
        hoverPosition.text = "Hover Value";
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        cam = eventData.enterEventCamera;
        routine = StartCoroutine(TrackPointer());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        StopCoroutine(routine);
    }

    public void SetPositionNormalized(float normalizedValue)
    {
        // Expects 0 to 1; e.g. 0.25 of one hour shows 00:15:00.
        actualPosition.text = SecondsToTime(normalizedValue * duration);
    }

    private Axis axis => slider.direction == Slider.Direction.LeftToRight || slider.direction == Slider.Direction.RightToLeft ? Axis.Horizontal : Axis.Vertical;

    private bool reversed => slider.direction == Slider.Direction.RightToLeft || slider.direction == Slider.Direction.TopToBottom;

    private string SecondsToTime(float secs)
    {
        var timeSpan = TimeSpan.FromSeconds(secs);
        // Hours drops whole days, so 25 hours shows 01:00:00, and fractions of a second are cut.
        return $"{timeSpan.Hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
    }

    private IEnumerator TrackPointer()
    {
        while (Application.isPlaying)
        {
            var pos = SmoothPointer.ScreenPosition;

            if (pos != lastPos)
            {
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, pos, cam, out var localPos))
                {
                    // Local points are measured from the pivot; subtracting the rect's corner
                    // moves the origin to its bottom-left, so 0 is the slider's start.
                    localPos = localPos - rect.rect.position;
                    // Axis 0 reads x and axis 1 reads y; e.g. 150 of 300 units gives 0.5, which is
                    // 00:30:00 for one hour. Reversed directions count from the other end, as the
                    // slider does.
                    var value = Mathf.Clamp01(localPos[(int)axis] / rect.rect.size[(int)axis]);
                    if (reversed) value = 1f - value;
                    hoverPosition.text = SecondsToTime(value * duration);
                    // Set only after a hit, so a miss is retried next frame even if the pointer
                    // stays still.
                    lastPos = pos;
                }
            }

            yield return 0;
        }
    }
}
