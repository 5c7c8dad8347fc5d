/*
 * Shows a floating overlay on a list's scrollbar while the pointer hovers over it or presses it.
 * Entering starts a per-frame coroutine that does three things: it positions the overlay, at the
 * pointer while hovering or along the scrollbar handle while only pressing; it turns the overlay's
 * height into a 0–1 value; and, if enabled, it asks the list controller for the entry text at that
 * value. Once neither hover nor press remains, the coroutine hides the handle and the text.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollInfo : MonoBehaviour, IInspectorPopulable, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [InspectorPopulated, SerializeField]
    private RectTransform thisRect;

    [InspectorPopulated, SerializeField]
    private RectTransform scrollInfo;

    [InspectorPopulated, SerializeField]
    private RectTransform line1;

    [InspectorPopulated, SerializeField]
    private RectTransform line2;

    [InspectorPopulated, SerializeField]
    private Text line1Label;

    [InspectorPopulated, SerializeField]
    private Text[] line2Labels;

    [InspectorPopulated, SerializeField]
    private ListViewController listController;

    [InspectorPopulated, SerializeField]
    private RectTransform slidingHandle;

    [InspectorPopulated, SerializeField]
    private RectTransform scrollbarHandle;

    private bool isHover;
    private bool isPressing;

    private Coroutine m_PointerDownRepeat;

    /// <summary>
    /// Static, so one setting covers every scrollbar. When it is false the overlay still moves but
    /// shows no text.
    /// </summary>
    private static bool showScrollInfo;
    public static bool ShowScrollInfo
    {
        set { showScrollInfo = value; }
    }

    private float hoverTime;

    public void PopulateOnInspector()
    {
        listController = GetComponentsInParent<ListViewController>(true).FirstOrDefault();
        // GetComponentInChildren checks this object first, so this is normally the scrollbar's own
        // rect.
        thisRect = GetComponentInChildren<RectTransform>(true);

        // Children are found by name, so renaming Handle, ScrollInfo, SlidingHandle, Line1 or
        // Line2 breaks these lookups. The last three are searched under scrollInfo, so scrollInfo
        // must be found first.
        scrollbarHandle = GetComponentsInChildren<RectTransform>(true).
            FirstOrDefault(go => go.name == "Handle");

        scrollInfo = GetComponentsInChildren<RectTransform>(true).
            FirstOrDefault(go => go.name == "ScrollInfo");

        slidingHandle = scrollInfo.GetComponentsInChildren<RectTransform>(true).
            FirstOrDefault(go => go.name == "SlidingHandle");

        line1 = scrollInfo.GetComponentsInChildren<RectTransform>(true).
            FirstOrDefault(go => go.name == "Line1");

        line2 = scrollInfo.GetComponentsInChildren<RectTransform>(true).
            FirstOrDefault(go => go.name == "Line2");

        line1Label = line1.GetComponentInChildren<Text>(true);
        line2Labels = line2.GetComponentsInChildren<Text>(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hoverTime = Time.time;
        isHover = true;

        m_PointerDownRepeat = StartCoroutine(Hovering(eventData));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHover = false;
    }

    /// <summary>
    /// Pressing keeps the coroutine running after the pointer leaves, for as long as the button is
    /// held.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        isPressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressing = false;
    }

    IEnumerator Hovering(PointerEventData eventData)
    {
        // Runs once per frame, and both flags must be cleared before the overlay is hidden.
        while (isHover || isPressing)
        {
            slidingHandle.gameObject.SetActive(true);

            SetPositionOnCurvedCanvas(eventData);

            // Maps the overlay's local height to a list position, with the top at 0 and the bottom
            // at 1. On a 400-high bar, an overlay 100 above the centre gives 0.5 - 0.25 = 0.25.
            float value = Mathf.Clamp01(0.5f - scrollInfo.localPosition.y / thisRect.rect.size.y);
            SetBodyInfo(showScrollInfo ? GetScrollInfo(value) : null);

            yield return null;
        }

        slidingHandle.gameObject.SetActive(false);
        SetBodyInfo(null);

        StopCoroutine(m_PointerDownRepeat);
    }

    private void SetPositionOnCurvedCanvas(PointerEventData eventData)
    {
        if (isHover)
        {
            Vector2 localMousePos = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                thisRect, eventData.position, eventData.enterEventCamera, out localMousePos);

            // Only the pointer's vertical position is used, so the overlay stays on the bar's
            // horizontal line.
            localMousePos.x = 0;

            scrollInfo.localPosition = localMousePos;

        }
        else
        {
            // When the button is pressed without hover, the overlay follows the handle's travel
            // while the pointer is over the bar, and otherwise sits on the handle.
            if (RectTransformUtility.RectangleContainsScreenPoint(thisRect, eventData.position))
            {
                // The handle's travel along the bar, from -0.5 at the bottom to 0.5 at the top,
                // places the overlay at the same share of the bar's height from its centre (a
                // handle as tall as the bar has no travel and counts as at the bottom).
                float scrollBarYMinOnWorld = scrollbarHandle.position.y - (scrollbarHandle.rect.size.y / 2);
                // Example: a bar centred at 0 and 400 high, with a handle 100 high centred at 50.
                // The handle's bottom is 200 above the bar's bottom and the travel is 300, so
                // 0.667 - 0.5 = 0.167 and the overlay sits at y ≈ 66.7.
                float newYOnScrollbar = scrollBarYMinOnWorld - (thisRect.position.y - thisRect.rect.size.y / 2);
                float normalizedYOnScrollbar = Mathf.Clamp01(newYOnScrollbar / Mathf.Max(thisRect.rect.size.y - scrollbarHandle.rect.size.y, 1f)) - 0.5f;

                Vector3 pos = scrollbarHandle.position;
                pos.y = thisRect.position.y + thisRect.rect.size.y * normalizedYOnScrollbar;

                scrollInfo.position = pos;
            }
            else
            {
                scrollInfo.position = scrollbarHandle.position;
            }
        }
    }

    private string[] GetScrollInfo(float value)
    {
        // When there is no scroll info, null is returned and both text lines are hidden.
        if (listController.GetScrollInfoSize() > 0)
        {
            return listController.GetScrollInfoFromValue(value);
        }
        else
        {
            return null;
        }
    }

    private void SetBodyInfo(string[] info)
    {
        if (info == null)
        {
            line1.gameObject.SetActive(false);
            line2.gameObject.SetActive(false);
            return;
        }

        // info needs at least two entries. An empty first entry marks a folder, shown on one line
        // as info[1]. Otherwise info[1] goes to the label named Date and info[0] to the label
        // named Location.
        bool isFolder = string.IsNullOrEmpty(info[0]);

        if (isFolder)
        {
            line1Label.text = info[1];
        }
        else
        {
            foreach (Text lineLabel in line2Labels)
            {
                if (lineLabel.gameObject.name.Equals("Date"))
                {
                    lineLabel.text = info[1];
                }
                else if (lineLabel.gameObject.name.Equals("Location"))
                {
                    lineLabel.text = info[0];
                }
            }
        }

        line1.gameObject.SetActive(isFolder);
        line2.gameObject.SetActive(!isFolder);
    }

    /// <summary>
    /// Clears both flags, so a running Hovering loop ends on its next frame.
    /// </summary>
    public void Reset()
    {
        isHover = false;
        isPressing = false;
        slidingHandle.gameObject.SetActive(false);
        SetBodyInfo(null);
    }
}
