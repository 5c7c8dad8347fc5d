/*
 * Shows a ToastView with translated or raw text, fades it in, and schedules a fade-out after
 * visibleTime seconds. The view is filled by PopulateOnInspector from this GameObject's hierarchy,
 * and every method goes through it.
 */
using Scripts.I18N;
using UnityEngine;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;

public class ToastController : MonoBehaviour, IInspectorPopulable
{
    private readonly StringConverter _stringConverter = new AndroidStringConverter();

    [SerializeField, InspectorPopulated]
    private ToastView view;

    private float visibleTime = 3f;

    public void PopulateOnInspector()
    {
        view = InspectorUtils.GetFirstComponentInHierarchy<ToastView>(gameObject);
    }

    public void Show(string key)
    {
        SetToastTranslationKey(key);
        Show();
    }

    public void Show(string key, int quantity)
    {
        SetToastTranslationKey(key, quantity);
        Show();
    }

    public void Show()
    {
        view.FadeIn();
        // Invoke finds Hide by name, so renaming Hide silently stops the toast from hiding; each
        // Show replaces a pending Hide with its own, three seconds on.
        this.CancelInvoke("Hide");
        this.Invoke("Hide", visibleTime);
    }

    public void Hide()
    {
        view.FadeOut();
    }

    /// <summary>
    /// This does not cancel a pending Hide, so FadeOut can still run afterwards.
    /// </summary>
    public void HideInstantly()
    {
        view.HideInstantly();
    }

    public void SetToastTranslationKey(string key)
    {
        view.SetText(key.Get());
    }

    public void SetToastTranslationKey(string key, int quantity)
    {
        // Passes the quantity to Get along with the key.
        view.SetText(key.Get(quantity));
    }

    /// <summary>
    /// Unlike the key overloads, this uses the text as given, without translation.
    /// </summary>
    public void SetToastText(string text)
    {
        view.SetText(text);
    }
}
