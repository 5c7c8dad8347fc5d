using UnityEngine;

namespace Solutions.InputManager.Scripts
{
    /// <summary>
    /// This utility component can be used to always have the object/transform this script is placed on to mirror the InputManager.Orientation/direction.
    /// </summary>
    public class SmoothRotator : MonoBehaviour
    {
        [Tooltip("It will force the controller to be rotated by this script smoothly.")]
        public bool rotateController = true;

        [Tooltip("Should rotate smoothly or not.")]
        public bool smoothRotation = true;

        [Tooltip("Rotation smoothness.")]
        [Range(1f, 30f)]
        public float rotationSmoothness = 25f;

        /// <summary>
        /// Follows InputManager.Orientation every frame and throws if the manager has no current
        /// controller.
        /// </summary>
        void Update()
        {
            if (!rotateController) return;
            // Each second the rotation closes all but e^-rotationSmoothness of the gap, at any frame
            // rate; the factor stays below 1, so it never overshoots the target.
            transform.rotation = smoothRotation ? Quaternion.LerpUnclamped(transform.rotation, InputManager.Orientation, 1f - Mathf.Exp(-rotationSmoothness * Time.unscaledDeltaTime)) : InputManager.Orientation;
        }
    }
}
