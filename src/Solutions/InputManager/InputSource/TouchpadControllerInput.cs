/*
 * Treats the screen's mouse or touch input as a virtual touchpad. Mouse button 0 is the primary
 * action and the click. The pointer position is mapped into a -1 to 1 square around the screen
 * centre. The pose comes from OVRInput's active controller.
 */
using Solutions.InputManager.Scripts;
using Solutions.InputManager.Utils;
using UnityEngine;

namespace Solutions.InputManager.InputSource
{
    public class TouchpadControllerInput : InputBase
    {
        /// <summary>
        /// The multiplier becomes (-50, 50), which flips horizontal scrolling to match the mirrored
        /// x axis in TouchPosition.
        /// </summary>
        TouchpadControllerInput ()
        {
            scrollDeltaMultiplier = Vector2.one * 50f;
            scrollDeltaMultiplier.x *= -1f;
        }

        /// <summary>
        /// Also active when OVRInput reports no controller, so this source stays available without
        /// any paired hardware.
        /// </summary>
        public override bool isControllerActive => OVRInput.GetActiveController() == OVRInput.Controller.Touchpad || OVRInput.GetActiveController() == OVRInput.Controller.None;
        
        public override Quaternion Rotation => OVRInput.GetLocalControllerRotation(OVRInput.GetActiveController());
        public override bool IsPositionTracked => OVRInput.GetControllerPositionTracked(OVRInput.GetActiveController());

        /// <summary>
        /// The click mirrors the primary action, and the secondary action is always false.
        /// </summary>
        public override bool ClickButton => PrimaryAction;
        public override bool ClickButtonDown => PrimaryActionDown;
        public override bool ClickButtonUp => PrimaryActionUp;
        public override bool PrimaryAction => Input.GetMouseButton(0);
        public override bool PrimaryActionDown => Input.GetMouseButtonDown(0);
        public override bool PrimaryActionUp => Input.GetMouseButtonUp(0);
        public override bool SecondaryAction => false;
        public override bool SecondaryActionDown => false;
        public override bool SecondaryActionUp => false;

        public override bool IsTouching => OVRInput.Get(OVRInput.Touch.One);
        public override bool TouchDown => OVRInput.GetDown(OVRInput.Touch.One);
        public override bool TouchUp => OVRInput.GetUp(OVRInput.Touch.One);
        /// <summary>
        /// The held state also accepts the "Cancel" input, but the down and up edges check only the
        /// OVR back button.
        /// </summary>
        public override bool BackButton => OVRInput.Get(OVRInput.Button.Back) || Input.GetButton("Cancel");
        public override bool BackButtonDown => OVRInput.GetDown(OVRInput.Button.Back);
        public override bool BackButtonUp => OVRInput.GetUp(OVRInput.Button.Back);

        /// <summary>
        /// Uses Screen.currentResolution, the display resolution, rather than the window size.
        /// </summary>
        public override Vector2 TouchPosition
        {
            get
            {
                int halfWidth = Screen.currentResolution.width / 2;
                int halfHeight = Screen.currentResolution.height / 2;
                // Scales by width so the box keeps its size across resolutions; on a 2960 wide
                // screen, radius is 250 and verticalRadius is 719.
                int radius = 250 * Screen.currentResolution.width / 2960;
                // The vertical radius also scales with the width, not the height.
                int verticalRadius = 350 * Screen.currentResolution.width / 1440;
                // On a 2960-wide screen, halfWidth is 1480 and radius is 250. A mouse x of 1230
                // gives InverseLerp(1730, 1230, 1230) = 1, which maps to 1, and an x of 1730 maps
                // to -1, so x is reversed. Positions past the box clamp to ±1.
                return new Vector2(2 * Mathf.InverseLerp(halfWidth + radius, halfWidth - radius, Input.mousePosition.x) - 1,
                                    2 * Mathf.InverseLerp(halfHeight - verticalRadius, halfHeight + verticalRadius, Input.mousePosition.y) - 1);
            }
        }
    }
}
