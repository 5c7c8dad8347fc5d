/*
 * A null input source in which every button, touch and action reads false. Its pose is identity at
 * the origin and it reports no position tracking. Selecting it gives the rest of the input system
 * a controller that never produces input.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

namespace Solutions.InputManager.InputSource
{
    public class OffControllerInput : InputBase
    {
        /// <summary>
        /// Never active, so the swipe check in InputBase.Update can never pass.
        /// </summary>
        public override bool isControllerActive => false;
        public override Quaternion Rotation => Quaternion.identity;
        public override bool IsPositionTracked => false;
        public override Vector3 Position => Vector3.zero;
        public override bool ClickButton => false;
        public override bool ClickButtonDown => false;
        public override bool ClickButtonUp => false;
        public override bool PrimaryAction => false;
        public override bool PrimaryActionDown => false;
        public override bool PrimaryActionUp => false;
        public override bool SecondaryAction => false;
        public override bool SecondaryActionDown => false;
        public override bool SecondaryActionUp => false;
        public override bool IsTouching => false;
        public override bool TouchDown => false;
        public override bool TouchUp => false;
        public override bool BackButton => false;
        public override bool BackButtonDown => false;
        public override bool BackButtonUp => false;
        /// <summary>
        /// Overrides the home button as well, even though the base already returns false for it.
        /// </summary>
        public override bool HomeButton => false;
        public override bool HomeButtonDown => false;
        public override bool HomeButtonUp => false;
        public override Vector2 TouchPosition => Vector2.zero;
    }
}
