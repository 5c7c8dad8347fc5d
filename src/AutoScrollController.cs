/*
 * Scrolls a list on its own while the pointer rests over this area and the list's content
 * overflows in the chosen direction. Entering starts a coroutine that waits delayTime and logs one
 * analytics event for the main or side list. It then calls AutoScroll with velocity every frame
 * until the pointer leaves or scrolling is no longer needed. Leaving stops the coroutine and ends
 * the scroll.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.EventSystems;

using Solutions.SAnalytics;

[RequireComponent(typeof(CursorHover))]
public class AutoScrollController : MonoBehaviour, IInspectorPopulable, IPointerEnterHandler, IPointerExitHandler
{
    public enum AutoScrollDirection
    {
        Vertical,
        Horizontal
    }

    [SerializeField]
    private ScrollController scrollController;
    public AutoScrollDirection scrollDirection;

    enum ListName
    {
        MainList,
        SideList
    };
    [SerializeField]
    private ListName listName;

	[SerializeField]
    [InspectorPopulated]
    private CursorHover cursorHover;

    public Vector2 velocity = Vector2.zero;

    public float delayTime = 2.0f;

    private bool isHover = false;

    private Coroutine m_PointerDownRepeat;

    /// <summary>
    /// True only when a scroll rect exists and its content needs scrolling along scrollDirection.
    /// Awake also hands this to the cursor hover as its validity check.
    /// </summary>
    bool CanAutoScroll()
    {
        return scrollController.ScrollRect != null &&
            (scrollDirection == AutoScrollDirection.Vertical ?
            scrollController.ScrollRect.vScrollingNeeded :
            scrollController.ScrollRect.hScrollingNeeded);
    }

    private void Awake()
    {
		cursorHover.isValid += CanAutoScroll;
    }

    public void PopulateOnInspector()
    {
        cursorHover = GetComponentInChildren<CursorHover>(true);
        if (cursorHover == null)
        {
            gameObject.AddComponent<CursorHover>();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!CanAutoScroll())
            return;

		isHover = true;

        m_PointerDownRepeat = StartCoroutine(Hovering(eventData));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHover = false;

        if (m_PointerDownRepeat != null)
        {
            StopCoroutine(m_PointerDownRepeat);
            m_PointerDownRepeat = null;
            // The scroll is ended here only if the coroutine was still running; a coroutine that
            // ran to completion has already cleared the handle.
            scrollController.ScrollRect.AutoScrollEnd();
        }            
    }

    private System.Collections.IEnumerator Hovering(PointerEventData eventData)
    {
        yield return new WaitForSeconds(delayTime);
        // Any list other than MainList counts as the side list.
        if (listName == ListName.MainList)
            SAnalytics.RegisterEvent(GalleryEvents.MainGridAutoScrollUsage.CachedEvent);
        else
            SAnalytics.RegisterEvent(GalleryEvents.LeftMenuAutoScrollUsage.CachedEvent);

	    while(isHover && CanAutoScroll())
        {
            scrollController.ScrollRect.AutoScroll(velocity);
            yield return null;
        }

        m_PointerDownRepeat = null;
    }
}
