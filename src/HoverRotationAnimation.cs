/*
 * Tilts a UI element toward the pointer while the pointer hovers over it. OnPointerEnter switches
 * the per-frame delegate to UpdateRotation, which sets a target rotation from the pointer's
 * direction. Update eases the rect toward that target and marks the graphics dirty. OnPointerExit
 * sets the target back to identity.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoverRotationAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    [SerializeField] private float rotationFactor;
    [SerializeField] private Camera mainCamera;
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private Graphic[] graphics;

    private PointerEventData pointerData;
    private Quaternion targetRotation;

    private const float LerpRotation = 10f;

    /// <summary>
    /// Starts as a no-op and becomes null after exit, which is why Update invokes it with ?.
    /// </summary>
    private UnityEngine.Events.UnityAction update = () => { };

    private void OnValidate() {
        if (mainCamera == null) {
            mainCamera = Camera.main;
        }
    }

    private void Update() {
        update?.Invoke();

        float angle = Quaternion.Angle(rectTransform.localRotation, targetRotation);

        if (angle != 180f && angle != 0f) {
            // t is 10 × deltaTime, so at 60 fps each frame covers about a sixth of the remaining
            // angle; this is skipped at 0°, where the target is reached.
            rectTransform.localRotation = Quaternion.LerpUnclamped(rectTransform.localRotation, targetRotation, LerpRotation * Time.deltaTime);

            for (int i = 0; i < graphics.Length; i ++) {
                graphics[i].SetAllDirty();
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        pointerData = eventData;

        update = UpdateRotation;
    }

    private void UpdateRotation() {
        Vector3 iconPosition = mainCamera.WorldToScreenPoint(transform.position);
        Vector3 pointerPosition = new Vector3(pointerData.position.x, pointerData.position.y, 0);

        Vector3 diffVec = (pointerPosition - iconPosition).normalized;

        // A pointer to the right gives a negative turn about y, and a pointer above gives a
        // positive turn about x, each scaled by rotationFactor.
        Vector3 rotation = new Vector3(diffVec.y, -diffVec.x, 0) * rotationFactor;

        targetRotation = Quaternion.Euler(rotation);
    }

    public void OnPointerExit(PointerEventData eventData) {
        targetRotation = Quaternion.identity;
        update = null;
    }
}
