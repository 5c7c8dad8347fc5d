/*
 * Configures the left-hand XR controller. The constructor maps each input role to its joystick
 * button or axis name and sets a uniform scroll multiplier of 10. The source counts as active
 * whenever the shared RightActive flag is false.
 */
using Solutions.InputManager.Scripts;
using Solutions.InputManager.Utils;
using UnityEngine;

namespace Solutions.InputManager.InputSource
{
    public class XRLeftControllerInput : XRControllerInput
    {
        XRLeftControllerInput()
        {
            // Scroll and swipe deltas are scaled by 10 on both axes with no flip, so a drag of 0.1
            // becomes 1.
            scrollDeltaMultiplier = Vector2.one * 10f;
            PrimaryActionInputName = "joystick button 16";
            SecondaryActionInputName = "joystick button 14";
            BackInputName = "joystick button 6";
            TouchInputName = "joystick button 18";
            TouchHorizontalInputName = "LeftHorizontal";
            TouchVerticalInputName = "LeftVertical";
        }

        /// <summary>
        /// Auto-properties supply storage for the abstract names, and sealing them stops further
        /// overriding.
        /// </summary>
        protected sealed override string PrimaryActionInputName { get; set; }
        protected sealed override string SecondaryActionInputName { get; set; }
        protected sealed override string BackInputName { get; set; }
        protected sealed override string TouchInputName { get; set; }
        protected sealed override string TouchHorizontalInputName { get; set; }
        protected sealed override string TouchVerticalInputName { get; set; }
        protected sealed override HandSide Hand => HandSide.Left;
        /// <summary>
        /// Active exactly when the right controller is not, so the two XR sources never both report
        /// active.
        /// </summary>
        public override bool isControllerActive => !RightActive;

    }
}
