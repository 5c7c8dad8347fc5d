using UnityEngine;

namespace Solutions.VRBasics.Scripts
{
    // Inside the namespace, so InputManager names the class, not the Solutions.InputManager namespace.
    using Solutions.InputManager.Scripts;

    /// <summary>
    /// The pointer ray of the current input source, smoothed. The ray leaves the source's ray
    /// pivot, or the main camera when the source has none (gaze). It is brought up to date at most
    /// once per frame, on the first read.
    /// </summary>
    public static class SmoothPointer
    {
        /// <summary>
        /// Distance of RayPointPosition along the ray, about where the menus float.
        /// </summary>
        private const float RayLength = 3f;

        /// <summary>
        /// Rate of the exponential follow: each second the smoothed ray closes all but e^-12 of the
        /// gap to the raw one.
        /// </summary>
        private const float FollowRate = 12f;

        private static int _lastFrame = -1;
        private static float _lastTime;
        private static Vector3 _origin;
        private static Quaternion _rotation = Quaternion.identity;

        /// <summary>
        /// Whether the pointer is shown; the menus turn it off while only the media is on screen.
        /// </summary>
        public static bool PointerEnabled { get; set; } = true;

        /// <summary>
        /// When true the ray follows the source with no lag.
        /// </summary>
        public static bool DisableSmoothness { get; set; }

        /// <summary>
        /// World rotation looking along the ray, without roll.
        /// </summary>
        public static Quaternion RayDirectionRotation
        {
            get
            {
                Refresh();
                return _rotation;
            }
        }

        /// <summary>
        /// The point RayLength along the ray, in world space.
        /// </summary>
        public static Vector3 RayPointPosition
        {
            get
            {
                Refresh();
                return _origin + _rotation * Vector3.forward * RayLength;
            }
        }

        /// <summary>
        /// The head rotation, not smoothed; identity without a main camera.
        /// </summary>
        public static Quaternion MainCameraRotation
            => Camera.main != null ? Camera.main.transform.rotation : Quaternion.identity;

        /// <summary>
        /// RayPointPosition in the main camera's screen pixels.
        /// </summary>
        public static Vector2 ScreenPosition => Camera.main.WorldToScreenPoint(RayPointPosition);

        private static void Refresh()
        {
            if (_lastFrame == Time.frameCount)
                return;

            Transform pivot = InputManager.rayPivot;
            if (pivot == null && Camera.main != null)
                pivot = Camera.main.transform;
            if (pivot == null)
                return;

            Quaternion target = Quaternion.LookRotation(pivot.forward);
            // The first read jumps straight to the ray; a long gap between reads nearly does too.
            float follow = 1f - Mathf.Exp(-FollowRate * (Time.time - _lastTime));
            _rotation = DisableSmoothness || _lastFrame < 0 ? target : Quaternion.Slerp(_rotation, target, follow);
            _origin = pivot.position;

            _lastFrame = Time.frameCount;
            _lastTime = Time.time;
        }
    }
}
