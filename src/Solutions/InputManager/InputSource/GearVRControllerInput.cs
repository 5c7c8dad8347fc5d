/*
 * Adapts a tracked handheld remote, read through OVRInput, to the InputBase interface. The
 * touchpad and index trigger each act as a click, and they also act as the primary and secondary
 * actions. The pose comes from whichever controller OVRInput reports as active. The constructor
 * hooks the headset mount and unmount events, which forward to OnMountHMD and flip the shared
 * InputManager.IsActive flag. OnDestroy unhooks those same handlers.
 */
using Solutions.InputManager.Scripts;
using Solutions.InputManager.Utils;
using Solutions.Platforms;
using UnityEngine;

namespace Solutions.InputManager.InputSource {

    public class GearVRControllerInput : InputBase {
        /// <summary>
        /// The headset handlers this instance added, removed again when it is destroyed.
        /// </summary>
        private readonly System.Action onHMDMounted, onHMDUnmounted;

        /// <summary>
        /// Private, so instances come from Unity's component creation rather than from other code.
        /// </summary>
        private GearVRControllerInput() {
            scrollDeltaMultiplier = Vector2.one * 50f;
            // The multiplier becomes (50, -50), which flips vertical scrolling. For example, a
            // touchpad drag of +0.02 in y becomes -1 in scrollDelta.
            scrollDeltaMultiplier.y *= -1f;
            // These handlers are added once per instance and removed in OnDestroy.
            OVRManager.HMDMounted += onHMDMounted = () => {
                if (OnMountHMD != null) {
                    OnMountHMD.Invoke(true);
                }
                // Mounting the headset turns input on for every reader of InputManager.IsActive.
                Scripts.InputManager.IsActive = true;
            };
            OVRManager.HMDUnmounted += onHMDUnmounted = () => {
                if (OnMountHMD != null) {
                    OnMountHMD.Invoke(false);
                }
                Scripts.InputManager.IsActive = false;

            };
        }

        private void OnDestroy() {
            OVRManager.HMDMounted -= onHMDMounted;
            OVRManager.HMDUnmounted -= onHMDUnmounted;
        }

        /// <summary>
        /// True for either the right-hand or the left-hand tracked remote.
        /// </summary>
        public override bool isControllerActive => OVRInput.GetActiveController() == OVRInput.Controller.RTrackedRemote || OVRInput.GetActiveController() == OVRInput.Controller.LTrackedRemote;

        /// <summary>
        /// Both pose queries follow the currently active controller, so they switch hands when the
        /// active remote changes.
        /// </summary>
        public override Quaternion Rotation => OVRInput.GetLocalControllerRotation(OVRInput.GetActiveController());

        public override Vector3 Position => OVRInput.GetLocalControllerPosition(OVRInput.GetActiveController());

        public override bool IsPositionTracked => OVRInput.GetControllerPositionTracked(OVRInput.GetActiveController());

        /// <summary>
        /// A click is a touchpad press or a trigger pull, so either one satisfies ClickButton.
        /// </summary>
        public override bool ClickButton => OVRInput.Get(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active) || OVRInput.Get(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active);
        public override bool ClickButtonDown => OVRInput.GetDown(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active) || OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active);
        public override bool ClickButtonUp => OVRInput.GetUp(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active) || OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active);
        /// <summary>
        /// The primary action is the touchpad press alone.
        /// </summary>
        public override bool PrimaryAction => OVRInput.Get(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active);
        public override bool PrimaryActionDown => OVRInput.GetDown(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active);
        public override bool PrimaryActionUp => OVRInput.GetUp(OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active);
        /// <summary>
        /// The secondary action is the trigger alone.
        /// </summary>
        public override bool SecondaryAction => OVRInput.Get(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active);
        public override bool SecondaryActionDown => OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active);
        public override bool SecondaryActionUp => OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active);

        /// <summary>
        /// Touch reports a finger resting on the touchpad, which is separate from pressing it.
        /// </summary>
        public override bool IsTouching => OVRInput.Get(OVRInput.Touch.One, OVRInput.Controller.Active);
        public override bool TouchDown => OVRInput.GetDown(OVRInput.Touch.One, OVRInput.Controller.Active);
        public override bool TouchUp => OVRInput.GetUp(OVRInput.Touch.One, OVRInput.Controller.Active);
        public override bool BackButton => OVRInput.Get(OVRInput.Button.Back, OVRInput.Controller.Active);
        public override bool BackButtonDown => OVRInput.GetDown(OVRInput.Button.Back, OVRInput.Controller.Active);
        public override bool BackButtonUp => OVRInput.GetUp(OVRInput.Button.Back, OVRInput.Controller.Active);

        /// <summary>
        /// The volume keys are read from PlatformService, not from OVRInput.
        /// </summary>
        public override bool VolumePlusButton => PlatformService.VolumePlusButton;
        public override bool VolumeMinusButton => PlatformService.VolumeMinusButton;

        /// <summary>
        /// Axis2D.Any returns the 2D axis of the active controller.
        /// </summary>
        public override Vector2 TouchPosition => OVRInput.Get(OVRInput.Axis2D.Any, OVRInput.Controller.Active);
    }
}
