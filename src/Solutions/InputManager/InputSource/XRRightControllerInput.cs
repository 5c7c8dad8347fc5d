/*
 * Configures the right-hand XR controller. The constructor maps each input role to its joystick
 * button or axis name and sets a uniform scroll multiplier of 10. The source counts as active
 * whenever the shared RightActive flag is true.
 */
using Solutions.InputManager.Scripts;
using Solutions.InputManager.Utils;
using UnityEngine;

namespace Solutions.InputManager.InputSource
{
    public class XRRightControllerInput : XRControllerInput
    {
        XRRightControllerInput()
        {
            // Uses the same scale as the left hand, so both hands scroll at the same rate.
            scrollDeltaMultiplier = Vector2.one * 10f;
            PrimaryActionInputName = "joystick button 17";
            SecondaryActionInputName = "joystick button 15";
            BackInputName = "joystick button 7";
            TouchInputName = "joystick button 19";
            TouchHorizontalInputName = "RightHorizontal";
            TouchVerticalInputName = "RightVertical";
        }

        protected sealed override string PrimaryActionInputName { get; set; }
        protected sealed override string SecondaryActionInputName { get; set; }
        protected sealed override string BackInputName { get; set; }
        protected sealed override string TouchInputName { get; set; }
        protected sealed override string TouchHorizontalInputName { get; set; }
        protected sealed override string TouchVerticalInputName { get; set; }
        protected sealed override HandSide Hand => HandSide.Right;
        /// <summary>
        /// The mirror of the left controller's check, so exactly one of the pair is active.
        /// </summary>
        public override bool isControllerActive => RightActive;
    }
}
