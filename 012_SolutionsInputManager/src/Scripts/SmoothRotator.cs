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
            // The factor is not clamped; at 25 with a 0.02 s fixed step it is 0.5, and values
            // above 1 overshoot the target.
            transform.rotation = smoothRotation ? Quaternion.LerpUnclamped(transform.rotation, InputManager.Orientation, rotationSmoothness * Time.fixedUnscaledDeltaTime) : InputManager.Orientation;
        }
    }
}
