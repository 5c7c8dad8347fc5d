/*
 * The base input source, driven by the mouse by default, that each controller type subclasses.
 * Subclasses override the touch, button and pose properties. Update reads those properties each
 * frame to derive a scaled scroll delta and to raise OnSwipe when a mostly horizontal drag is
 * released. It also moves the controller transform to Position while IsPositionTracked is true.
 * OnSwipe and OnMountHMD are static, so their subscribers receive events from every source.
 */
using Solutions.InputManager.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace Solutions.InputManager.Scripts
{
    public class InputBase : MonoBehaviour
    {
        [SerializeField] protected Transform controller;
        [SerializeField] protected Transform rayPivot;
        [SerializeField] protected Transform handheldMenuPivot;
        /// <summary>
        /// Protected internal, so other code in the assembly can read the type this source
        /// represents.
        /// </summary>
        [SerializeField] protected internal ControllerType controllerType;

        /// <summary>
        /// A flags field, so one source can list several supported platforms.
        /// </summary>
        [SerializeField, EnumFlag]
        public PlatformType supportedPlatform;

        /// <summary>
        /// lastTouch is the previous frame's touch position, and startTouch is where the current
        /// touch began.
        /// </summary>
        private Vector2 lastTouch;
        private Vector2 startTouch;
        protected Vector2 scrollDeltaTouch;
        /// <summary>
        /// Defaults to (1, 1). Subclasses change it in their constructors to scale deltas and to
        /// flip axes by sign.
        /// </summary>
        protected Vector2 scrollDeltaMultiplier = Vector2.one;
        private Vector3 m_Velocity;

        public static UnityAction<bool> OnSwipe { get; set; }
        public static UnityAction<bool> OnMountHMD { get; set; }

        public Transform RayPivot => rayPivot;
        public Transform HandheldMenuPivot => handheldMenuPivot;

        /// <summary>
        /// Keeps the input source alive across scene loads.
        /// </summary>
        private void Start()
        {
            DontDestroyOnLoad(gameObject);
        }
        protected virtual void Update()
        {
            // A new touch resets both anchors and leaves scrollDeltaTouch alone, so no jump is
            // reported from the previous touch's position.
            if (TouchDown)
            {
                lastTouch = TouchPosition;
                startTouch = TouchPosition;
            }
            else if (IsTouching)
            {
                // For example, a touch moving from (0.2, 0) to (0.3, 0) under a multiplier of 50
                // gives a scroll of (5, 0).
                scrollDeltaTouch = TouchPosition - lastTouch;
                scrollDeltaTouch.x *= scrollDeltaMultiplier.x;
                scrollDeltaTouch.y *= scrollDeltaMultiplier.y;
                lastTouch = TouchPosition;
            }
            else
            {
                scrollDeltaTouch = Vector2.zero;
            }
            if (TouchUp)
            {
                // The delta is start minus end, so a rightward drag gives a negative x before
                // scaling. For example, with GearVR's (50, -50), a drag from x -0.5 to 0.5 gives
                // -1, which scales to -50 and raises OnSwipe(false).
                Vector2 deltaSwipe = (startTouch - lastTouch);
                float deltaSwipeMagnitude = deltaSwipe.magnitude;
                deltaSwipe.x *= scrollDeltaMultiplier.x;
                deltaSwipe.y *= scrollDeltaMultiplier.y;
                // The distance threshold uses the unscaled magnitude, while the
                // horizontal-versus-vertical test uses the scaled values.
                if (isControllerActive && Mathf.Abs(deltaSwipe.x) > Mathf.Abs(deltaSwipe.y) && deltaSwipeMagnitude > 0.1f && OnSwipe != null)
                {
                    OnSwipe.Invoke(deltaSwipe.x > 0);
                }
            }
            if (IsPositionTracked)
            {
                // Requires controller to be assigned whenever IsPositionTracked is true.
                controller.transform.position = Position;
            }
        }

        /// <summary>
        /// By default the source counts as active whenever a mouse is present.
        /// </summary>
        public virtual bool isControllerActive => Input.mousePresent;
        public virtual Quaternion Rotation => Quaternion.identity;
        public virtual bool IsPositionTracked => false;
        public virtual Vector3 Position => Vector3.zero;

        /// <summary>
        /// A click is either action, so subclasses that override only the actions still get a
        /// working click.
        /// </summary>
        public virtual bool ClickButton => PrimaryAction || SecondaryAction;
        public virtual bool ClickButtonDown => PrimaryActionDown || SecondaryActionDown;
        public virtual bool ClickButtonUp => PrimaryActionUp || SecondaryActionUp;

        public virtual bool PrimaryAction => Input.GetMouseButton(0);
        public virtual bool PrimaryActionDown => Input.GetMouseButtonDown(0);
        public virtual bool PrimaryActionUp => Input.GetMouseButtonUp(0);
        public virtual bool SecondaryAction => Input.GetMouseButton(1);
        public virtual bool SecondaryActionDown => Input.GetMouseButtonDown(1);
        public virtual bool SecondaryActionUp => Input.GetMouseButtonUp(1);

        public virtual bool IsTouching => false;
        public virtual bool TouchDown => false;
        public virtual bool TouchUp => false;
        public virtual bool BackButton => false;
        public virtual bool BackButtonDown => false;
        public virtual bool BackButtonUp => false;
        public virtual bool HomeButton => false;
        public virtual bool HomeButtonDown => false;
        public virtual bool HomeButtonUp => false;
        public virtual bool VolumePlusButton => false;
        public virtual bool VolumeMinusButton => false;
        public virtual Vector2 TouchPosition => Vector2.zero;
        public float TouchHorizontalAxis => TouchPosition.x;
        public float TouchVerticalAxis => TouchPosition.y;
        /// <summary>
        /// Holds the value of the most recent update, and is zero while nothing is touching.
        /// </summary>
        public Vector2 scrollDelta => scrollDeltaTouch;
    }
}
