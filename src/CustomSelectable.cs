using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's Selectable reworked for CustomAnimator: each pointer state fires the trigger of the same
/// name (Normal, Highlighted, Pressed, Disabled) on the CustomAnimator of this object. There is no
/// event-system selection; "selected" is the animator's Selected bool, set by SetSelected.
/// </summary>
public class CustomSelectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    protected enum SelectionState
    {
        Normal,
        Highlighted,
        Pressed,
        Disabled
    }

    private const string SelectedBool = "Selected";

    [SerializeField] private bool m_Interactable = true;
    [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

    private bool isPointerInside;
    private bool isPointerDown;

    /// <summary>
    /// Only fadeDuration is used, as the time a submit shows Pressed.
    /// </summary>
    public ColorBlock colors
    {
        get { return m_Colors; }
        set { m_Colors = value; }
    }

    public CustomAnimator animator => GetComponent<CustomAnimator>();

    /// <summary>
    /// A change shows the new state straight away.
    /// </summary>
    public bool interactable
    {
        get { return m_Interactable; }
        set
        {
            if (m_Interactable == value)
                return;

            m_Interactable = value;
            DoStateTransition(currentSelectionState, false);
        }
    }

    /// <summary>
    /// Disabled wins over Pressed, and Pressed over Highlighted.
    /// </summary>
    protected SelectionState currentSelectionState
    {
        get
        {
            if (!IsInteractable()) return SelectionState.Disabled;
            if (isPointerDown) return SelectionState.Pressed;
            if (isPointerInside) return SelectionState.Highlighted;
            return SelectionState.Normal;
        }
    }

    public virtual bool IsInteractable()
    {
        return m_Interactable;
    }

    /// <summary>
    /// Sets the Selected bool, which also fires the Selected trigger; the animations keyed to it
    /// pick the selected or the plain look.
    /// </summary>
    public void SetSelected(bool selected)
    {
        var customAnimator = animator;
        if (customAnimator != null)
            customAnimator.SetBool(SelectedBool, selected);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        isPointerDown = false;
        DoStateTransition(currentSelectionState, true);
    }

    /// <summary>
    /// A hidden object gets no pointer exit or up, so both are forgotten here.
    /// </summary>
    protected override void OnDisable()
    {
        isPointerInside = false;
        isPointerDown = false;
        base.OnDisable();
    }

    /// <summary>
    /// Inactive objects are skipped; OnEnable shows their state when they come back. instant is
    /// kept for Unity's signature: the animations set their own timing.
    /// </summary>
    protected virtual void DoStateTransition(SelectionState state, bool instant)
    {
        if (!gameObject.activeInHierarchy)
            return;

        var customAnimator = animator;
        if (customAnimator != null)
            customAnimator.SetTrigger(state.ToString());
    }

    private void EvaluateAndTransitionToSelectionState()
    {
        if (!IsActive() || !IsInteractable())
            return;

        DoStateTransition(currentSelectionState, false);
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        isPointerDown = true;
        EvaluateAndTransitionToSelectionState();
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        isPointerDown = false;
        EvaluateAndTransitionToSelectionState();
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        isPointerInside = true;
        EvaluateAndTransitionToSelectionState();
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        isPointerInside = false;
        EvaluateAndTransitionToSelectionState();
    }
}
