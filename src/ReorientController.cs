/*
 * Controls the reorient message view: it shows, rotates and hides it, auto-hides it after
 * _autoHideTime through Unity's Invoke, and can reset the parent container to zero rotation.
 */
using UnityEngine;

public class ReorientController : ViewController
{
    [SerializeField] private ReorientView _view;
    [SerializeField] private float _autoHideTime;

    protected override View GetView()
    {
        return _view;
    }

    public void SetMessageLocalRotation(Vector3 rotation)
    {
        _view.transform.localEulerAngles = rotation;
    }

    public void SetMessageRotation(Vector3 rotation)
    {
        _view.transform.eulerAngles = rotation;
    }

    public bool IsMessageVisible()
    {
        return _view.isActiveAndEnabled;
    }

    public override void Hide(bool fade, UnityEngine.Events.UnityAction callback = null)
    {
        // Cancels a pending auto-hide so it cannot fire after this hide.
        CancelInvoke();
        base.Hide(fade, callback);
    }

    private void Hide()
    {
        Hide(false, null);
    }

    public void InvokeHide()
    {
        // Cancelling first restarts the countdown on each call.
        CancelInvoke();
        Invoke("Hide", _autoHideTime);
    }

    public void ReorientToCenter()
    {
        Transform container = gameObject.transform.parent;
        container.rotation = Quaternion.Euler(Vector3.zero);
    }
}
