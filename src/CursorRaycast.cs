/*
 * Each frame, casts a ray from the central camera through this object and gives it to
 * CurvedUIInputModule as the custom controller ray, along with the click button state.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

public class CursorRaycast : MonoBehaviour {
    [SerializeField]
    private Transform _centralCamera;

    /// <summary>
    /// In the editor, uses the main camera when none is assigned.
    /// </summary>
    private void OnValidate() {
        if (_centralCamera == null && Camera.main != null) {
            _centralCamera = Camera.main.transform;
        }
    }

    private void Update() {
        Ray experimentalRay = new Ray(_centralCamera.position, transform.position - _centralCamera.position);

        Debug.DrawRay(experimentalRay.origin, experimentalRay.direction * 50, Color.blue);

        CurvedUIInputModule.CustomControllerRay = experimentalRay;

        CurvedUIInputModule.CustomControllerButtonDown = InputManager.ClickButton;
    }
}
