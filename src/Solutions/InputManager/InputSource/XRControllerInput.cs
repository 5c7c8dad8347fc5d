/*
 * A base class for XR handheld controllers that read buttons and touch axes by input names
 * supplied through abstract properties. Each concrete subclass fills in these names.
 * InputBase.Update runs first and handles scroll, swipe and position. This class then eases the
 * object's rotation toward Rotation each frame. A static RightActive flag is shared by every
 * instance and decides which hand counts as active.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

namespace Solutions.InputManager.InputSource
{
    public abstract class XRControllerInput : InputBase
    {
        /// <summary>
        /// These names are passed straight to Input.GetKey, GetKeyDown, GetKeyUp and GetAxis. Each
        /// one must therefore name a valid key or axis.
        /// </summary>
        protected abstract string PrimaryActionInputName { get; set; }
        protected abstract string SecondaryActionInputName { get; set; }
        protected abstract string TouchInputName { get; set; }
        protected abstract string TouchHorizontalInputName { get; set; }
        protected abstract string TouchVerticalInputName { get; set; }
        protected abstract string BackInputName { get; set; }
        protected abstract HandSide Hand { get; }
        public abstract override bool isControllerActive { get; }
        protected enum HandSide { Left, Right }
        /// <summary>
        /// Static, so every XR controller instance sees the same value.
        /// </summary>
        protected static bool RightActive { get; private set; }

        protected XRControllerInput() { }

        private Vector3 _pos;
        private Quaternion _rot;

        /// <summary>
        /// The base update runs before the rotation ease, so its position write and its touch
        /// tracking use this frame's input.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            // Eases toward the target rotation; at 90 fps the step is about 0.28, and once 25
            // times deltaTime passes 1 (frames over 40 ms) Lerp clamps it, landing on the target.
            transform.rotation = Quaternion.Lerp(transform.rotation, Rotation, 25F * Time.deltaTime);
        }
        public override Quaternion Rotation => _rot;
        public override Vector3 Position => _pos;
        /// <summary>
        /// Always true, so InputBase.Update copies Position onto the controller transform every
        /// frame.
        /// </summary>
        public override bool IsPositionTracked => true;
        public override bool PrimaryAction => Input.GetKey(PrimaryActionInputName);
        public override bool PrimaryActionDown => Input.GetKeyDown(PrimaryActionInputName);
        public override bool PrimaryActionUp => Input.GetKeyUp(PrimaryActionInputName);
        public override bool SecondaryAction => Input.GetKey(SecondaryActionInputName);
        public override bool SecondaryActionDown => Input.GetKeyDown(SecondaryActionInputName);
        public override bool SecondaryActionUp => Input.GetKeyUp(SecondaryActionInputName);

        public override bool IsTouching => Input.GetKey(TouchInputName);
        public override bool TouchDown => Input.GetKeyDown(TouchInputName);
        public override bool TouchUp => Input.GetKeyUp(TouchInputName);
        public override bool BackButton => Input.GetKey(BackInputName);
        public override bool BackButtonDown => Input.GetKeyDown(BackInputName);
        public override bool BackButtonUp => Input.GetKeyUp(BackInputName);

        /// <summary>
        /// Input.GetAxis returns a smoothed value, so the touch vector eases toward the stick
        /// rather than jumping.
        /// </summary>
        public override Vector2 TouchPosition => new Vector2(Input.GetAxis(TouchHorizontalInputName), Input.GetAxis(TouchVerticalInputName));
    }
}
