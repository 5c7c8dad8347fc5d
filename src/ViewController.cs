/*
 * Base for controllers that show and hide one View. Show and Hide fade by default and pass the
 * callback to the view's fade. The instant path shows or hides at once and then invokes the
 * callback straight away if it is not null. isActiveAndVisible is true while the controller is
 * enabled and its view is visible or still fading in.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class ViewController : MonoBehaviour
{
    public bool isActiveAndVisible
    {
        get
        {
            var view = GetView();
            return isActiveAndEnabled && (view.isVisible || view.isShowing);
        }
    }
    public void Show(UnityAction callback = null)
    {
        Show(true, callback);
    }

    public virtual void Hide(UnityAction callback = null)
    {
        Hide(true, callback);
    }

    public virtual void Show(bool fade, UnityAction callback = null)
    {
        var view = GetView();
        if (fade)
        {
            view.FadeIn(callback);
        }
        else
        {
            view.ShowInstantly();
            callback?.Invoke();
        }
    }

    public virtual void Hide(bool fade, UnityAction callback = null)
    {
        var view = GetView();
        if(fade)
        {
            view.FadeOut(callback);
        }
        else
        {
            view.HideInstantly();
            callback?.Invoke();
        }
    }

    protected abstract View GetView();
}
