/*
 * Shows one of two localized prompts and switches this object on or off. Awake loads both strings,
 * and each Set…Active method writes its string, or an empty one when hiding, then sets the
 * object's active state. Both methods share one Text, so the later call wins.
 */
using Solutions.InspectorPopulable;
using UnityEngine;
using UnityEngine.UI;

public class ReorientMessageController : MonoBehaviour, IInspectorPopulable {
    [SerializeField] private Text _text;

    private string _tapMessage;
    private string _tapAndHoldMessage;

    private void Awake() {
        _tapMessage = I18N.Get("reorient_notification_tap");
        _tapAndHoldMessage = I18N.Get("reorient_notification_tap_and_hold");
    }

    #region IInspectorPopulable implementation
	/// <summary>
	/// Includes inactive children in the search.
	/// </summary>
	public void PopulateOnInspector() {
        this._text = GetComponentInChildren<Text>(true);
	}
    #endregion

    public void SetReorientMessageActive(bool active) {
        _text.text = (active) ? _tapMessage : string.Empty;
        gameObject.SetActive(active);
    }

    public void SetRepositionMessageActive(bool active) {
        _text.text = (active) ? _tapAndHoldMessage : string.Empty;
        gameObject.SetActive(active);
    }

    public void SetMessageRotation(Quaternion rotation) {
        transform.rotation = rotation;
    }

    public bool IsMessageActive() {
        // activeSelf reports only this object's own flag, not its parents'.
        return gameObject.activeSelf;
    }
}
