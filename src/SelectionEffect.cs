/*
 * Handles pointer enter and exit to keep isInside true while the pointer is over this object, and
 * holds a serialized Animator reference.
 */
using Solutions.InspectorPopulable;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectionEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IInspectorPopulable {
    [SerializeField] private Animator animator;

    private bool isInside;

	public void PopulateOnInspector() {
	}

    public void SetNormalState() {
    }

    void ToggleSelection() {
    }

    public void SetSelectedState() {
    }

    public void OnPointerEnter(PointerEventData eventData) {
        isInside = true;
    }

    public void OnPointerExit(PointerEventData eventData) {
        isInside = false;
    }
}
