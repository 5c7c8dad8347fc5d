/*
 * Reads a gamepad through OVRInput and exposes it as an input source. Button One drives the click
 * properties and button Two drives the back properties. Primary and secondary actions fall back to
 * the mouse defaults in InputBase. Swipes come from thumbstick flicks in Update.
 */
using Solutions.InputManager.Scripts;
using Solutions.InputManager.Utils;
using UnityEngine;

namespace Solutions.InputManager.InputSource
{
    public class GamepadControllerInput : InputBase
    {
        public GamepadControllerInput()
        {
        }

        /// <summary>
        /// Active only when OVRInput reports the gamepad as the current controller.
        /// </summary>
        public override bool isControllerActive { get => OVRInput.GetActiveController() == OVRInput.Controller.Gamepad; }

        /// <summary>
        /// The touch-drag swipe in InputBase cannot fire for this source, because TouchUp stays
        /// false here, so thumbstick flicks are the only swipe input.
        /// </summary>
        protected virtual void Update()
        {
            if (OnSwipe != null)
            {
                // Fires on the frame the stick is pushed right or left, so holding it gives one
                // swipe per push.
                if (OVRInput.GetDown(OVRInput.Button.PrimaryThumbstickRight, OVRInput.Controller.Active))
                {
                    OnSwipe.Invoke(true);
                }
                else if (OVRInput.GetDown(OVRInput.Button.PrimaryThumbstickLeft, OVRInput.Controller.Active))
                {
                    OnSwipe.Invoke(false);
                }
            }
        }

        /// <summary>
        /// A gamepad has no pose, so rotation stays fixed and IsPositionTracked stays false.
        /// </summary>
        public override Quaternion Rotation => Quaternion.identity;

        public override bool IsPositionTracked => false;

        public override Vector3 Position => Vector3.zero;

        public override bool BackButton => OVRInput.Get(OVRInput.Button.Two, OVRInput.Controller.Active);

        public override bool BackButtonDown => OVRInput.GetDown(OVRInput.Button.Two, OVRInput.Controller.Active);

        public override bool BackButtonUp => OVRInput.GetUp(OVRInput.Button.Two, OVRInput.Controller.Active);

        /// <summary>
        /// Uses the mouse scroll wheel as the touch vector, so scroll input reaches code that reads
        /// TouchPosition.
        /// </summary>
        public override Vector2 TouchPosition => Input.mouseScrollDelta;

        public override bool ClickButton => OVRInput.Get(OVRInput.Button.One, OVRInput.Controller.Active);

        public override bool ClickButtonDown => OVRInput.GetDown(OVRInput.Button.One, OVRInput.Controller.Active);

        public override bool ClickButtonUp => OVRInput.GetUp(OVRInput.Button.One, OVRInput.Controller.Active);
    }
}
