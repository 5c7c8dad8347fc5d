/*
 * Static cursor state machine that UI elements drive through SetState. The state, the object that
 * set it and the first instance to wake are static and shared by every caller. Each real change
 * fires a trigger named after the state on that instance's CustomAnimator, and a change into
 * Hovering also plays the hover sound.
 */
using Solutions.CustomAnimator;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CursorController : MonoBehaviour, IInspectorPopulable
{
    /// <summary>
    /// Member names double as animator trigger names through ToString(), so renaming one also
    /// changes the trigger it fires.
    /// </summary>
    public enum State
    {
        Hidden = -1,
        Idle = 0,
        Hovering = 1,
        AutoScrollUp = 2,
        AutoScrollDown = 3,
        DragZoom = 4
    }

    private static CursorController _instance;

    [SerializeField]
    [InspectorPopulated()]
    private CustomAnimator m_animator;

    /// <summary>
    /// Starts as 0 (Idle), so the first Awake's SetState(Hidden) is a real change and fires the
    /// Hidden trigger.
    /// </summary>
    private static State _currentState;
    public static MonoBehaviour CurrentObject { get; private set; }

    //
    // Solutions.InspectorPopulable.InspectorPopulate
    //
    public void PopulateOnInspector()
    {
        m_animator = InspectorUtils.GetFirstComponentInHierarchy<CustomAnimator>(this.gameObject);
    }

    //
    // UnityMethods
    //
    private void Awake()
    {
        // Later instances still call SetState but leave _instance pointing at the first one.
        if (_instance == null)
            _instance = this;
        SetState(State.Hidden);
    }

    //
    // Public Methods
    //
    public static void SetState(State state, MonoBehaviour currentObject = null)
    {
        // A repeated state returns here, so CurrentObject stays unchanged even when a different
        // object is passed.
        if (state == _currentState)
            return;

        CurrentObject = currentObject;
        _currentState = state;

        if (_currentState == State.Hovering)
            SoundController.instance.PlayHoverSound();

        // Throws if no CursorController has woken, because _instance is still null.
        _instance.m_animator.SetTrigger(state.ToString());
    }

    public static bool Hovering()
    {
        return _currentState == State.Hovering;
    }

}
