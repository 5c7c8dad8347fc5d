using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Controls the indicative loader's state.
/// </summary>
public class LoadingController : ViewController
{
    [SerializeField] View _view;
    /// <summary>
    /// Sets indicator to active and inactive.
    /// </summary>
    public void SetActive(bool active)
    {
        // Toggles the object; Loading.Executing is left unchanged.
        gameObject.SetActive(active);
    }

    protected override View GetView()
    {
        return _view;
    }

    public override void Show(bool fade, UnityAction callback = null)
    {
        // Raised before showing so it already reads true during the fade-in.
        Loading.Executing = true;
        base.Show(fade, callback);
    }

    public override void Hide(UnityAction callback = null)
    {
        base.Hide(callback);
        // Cleared only after base.Hide returns.
        Loading.Executing = false;
    }
}
