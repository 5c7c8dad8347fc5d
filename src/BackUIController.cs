/*
 * Wraps the back button view. A click only sets BackUi.Clicked, and the other methods forward
 * state, alpha and canvas-group settings to the view or switch its auto-hide component.
 */
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.Events;

public class BackUIController : ViewController, IInspectorPopulable
{
    [SerializeField]
    private BackView _view;

    [SerializeField]
    private AutoHide _autoHide;

    public void PopulateOnInspector()
    {
        _view = InspectorUtils.GetFirstComponentInHierarchy<BackView>(gameObject);
    }

    private void Awake()
    {
        _view.BackButton.onClick.AddListener(ClickButton);
    }

    private static void ClickButton()
    {
        BackUi.Clicked = true;
    }

    public void SetAutoHideActive(bool active)
    {
        _autoHide.enabled = active;
    }

    public void SetState(BackUi.State newState, bool instantly = false)
    {
        _view.SetState(newState, instantly);
    }

    public void IgnoreParentCanvasGroup(bool ignore = true)
    {
        _view.SetIgnoreParentGroups(ignore);
    }

    protected override View GetView()
    {
        return _view;
    }

    public void Toggle()
    {
        // Uses whether the view object is active, so a view that is still fading out counts as
        // visible. Auto-hide is switched on only when the view is being shown.
        bool visible = _view.isActiveAndEnabled;

        if(visible)
            Hide();
        else
            Show();

        SetAutoHideActive(!visible);
    }

    public void SetAlpha(float value)
    {
        _view.SetAlpha(value);
    }
}
