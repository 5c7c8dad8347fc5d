using Solutions.InputManager.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.XR;

namespace Solutions.InputManager.Scripts
{
    /// <summary>
    /// Singleton that creates the controllers supporting the loaded XR platform and forwards the
    /// active one's input through static members; most forwarders throw if there is no current
    /// controller.
    /// </summary>
    public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake; a second instance disables itself and leaves this pointing at
        /// the first.
        /// </summary>
        private static InputManager _i;
        /// <summary>
        /// Static, so the static members below can read it; each new instance's Awake empties it
        /// before making its own. Index 0 is the fallback controller and is never checked for
        /// activity.
        /// </summary>
        static readonly List<InputBase> instantiatedControllers = new List<InputBase>();

        /// <summary>
        /// Order matters: the first supported prefab becomes the fallback at index 0 of the
        /// instantiated list.
        /// </summary>
        [SerializeField, HideInInspector]
        InputBase[] controllerPrefabs;

        [SerializeField]
        bool forcePlatform = default;

        [SerializeField]
        PlatformType forcedPlatform = default;

        /// <summary>
        /// The getter tolerates a missing instance, but the setter throws unless an instance has
        /// already been assigned in Awake.
        /// </summary>
        public static bool IsActive
        {
            get => _i && _i.isActiveAndEnabled;
            set => _i.gameObject.SetActive(value);
        }

        /// <summary>
        /// Matched exactly against XRSettings.loadedDeviceName, including case.
        /// </summary>
        const string DaydreamSdkKey = "daydream";
        const string OculusSdkKey = "Oculus";
        const string WindowsMixedRealitySdkKey = "WindowsMR";

        /// <summary>
        /// Counts from index 1, so the fallback controller is never included in the total.
        /// </summary>
        public static int TotalActiveControllers
        {
            get
            {
                int activeControllers = 0;
                for (int i = 1; i < instantiatedControllers.Count; i++)
                    if (instantiatedControllers[i].isControllerActive)
                        activeControllers++;

                return activeControllers;
            }
        }

        /// <summary>
        /// Any device name that does not match one of the keys, including none loaded, is treated
        /// as Editor.
        /// </summary>
        public static PlatformType currentPlatform
        {
            get
            {
                switch (XRSettings.loadedDeviceName)
                {
                    case DaydreamSdkKey:
                        return PlatformType.Daydream;
                    case OculusSdkKey:
                        return PlatformType.Oculus;
                    case WindowsMixedRealitySdkKey:
                        return PlatformType.WindowsMixedReality;
                }

                return PlatformType.Editor;
            }
        }

        public delegate void OnControllerChangedDelegate();
        public static OnControllerChangedDelegate OnControllerChanged;

        /// <summary>
        /// Null until the first Update, which is why the getter below falls back to the first
        /// instantiated controller.
        /// </summary>
        static InputBase _currentController;

        static InputBase currentController
        {
            get
            {
                if (_i == null) return null;
                // Throws if no prefab supports the current platform, because the list is then
                // empty.
                return _currentController ?? instantiatedControllers[0];
            }
        }

        void Update()
        {
            // While inactive this points at the prefab asset rather than an instantiated copy.
            if (!IsActive)
            {
                _currentController = _i.controllerPrefabs[0];
                return;
            }

            // The first active controller in list order wins, and the fallback at index 0 is never
            // tested.
            for (int i = 1; i < instantiatedControllers.Count; i++)
            {
                if (instantiatedControllers[i].isControllerActive)
                {
                    if (instantiatedControllers[i] != _currentController)
                    {
                        // Raised before the switch, so handlers still see the previous controller;
                        // also raised on the very first switch from null.
                        if (OnControllerChanged != null)
                            OnControllerChanged();

                        _currentController = instantiatedControllers[i];
                    }

                    return;
                }
            }

            // Returning to the fallback does not raise OnControllerChanged.
            _currentController = instantiatedControllers[0];
        }

        void Awake()
        {
            // A duplicate only disables its component, so its Update never runs and _i is not
            // replaced.
            if (_i != null)
            {
                Debug.LogError("More than one InputManager instance was found in scene. Make sure that there is only one InputManager on scene.");
                enabled = false;
                return;
            }

            _i = this;
            // The controllers of an earlier instance, e.g. before a scene reload, are not this one's.
            _currentController = null;
            instantiatedControllers.Clear();
            InstantiateControllers();
        }

        /// <summary>
        /// Prefabs are filtered by a flag test against the forced platform when forcePlatform is
        /// set, else the single current platform; null entries are skipped.
        /// </summary>
        void InstantiateControllers()
        {
            foreach (InputBase controller in controllerPrefabs)
            {
                if (controller != null && InputManagerUtils.HasFlag(controller.supportedPlatform, forcePlatform ? forcedPlatform : currentPlatform))
                {
                    GameObject go = Instantiate(controller.gameObject);
                    instantiatedControllers.Add(go.GetComponent<InputBase>());
                }
            }
        }

        /// <summary>
        /// Returns the controller type for the current active controller. The type is assigned on the inspector of the InputBase prefabs.
        /// </summary>
        public static ControllerType CurrentControllerType
            => currentController != null ? currentController.controllerType : ControllerType.Off;

        /// <summary>
        /// Returns the transform related to the pivot which should be used on RaycastMode.TransformForward.
        /// </summary>
        public static Transform rayPivot
            => currentController != null ? currentController.RayPivot : null;

        /// <summary>
        /// Returns the transform related to the pivot which should be used as main controller of the HandheldMenu.
        /// </summary>
        public static Transform handheldMenuPivot
            => currentController != null ? currentController.HandheldMenuPivot : null;

        /// <summary>
        /// Returns wether the handleheldMenuPivot is not null or not.
        /// </summary>
        public static bool hasHandleheldPivot
            => handheldMenuPivot != null;

        /// <summary>
        /// Returns wether the transform is being tracked or not. Basically useful for armless controller (Daydream, GearVR and gamepads)
        /// </summary>
        public static bool isControllerActive
            => currentController.isControllerActive;

        /// <summary>
        /// Returns the current orientation for the controller.
        /// </summary>
        public static Quaternion Orientation
            => currentController.Rotation;

        /// <summary>
        /// Returns the current position for the controller.
        /// </summary>
        public static Vector3 Position
            => currentController.Position;

        /// <summary>
        /// Returns wether the primary button (IndexTrigger/A/Touchpad/Click button) was down or not.
        /// </summary>
        public static bool ClickButton
            => currentController.ClickButton;

        /// <summary>
        /// Returns true for while the primary button (IndexTrigger/A/Touchpad/Click button) was down.
        /// </summary>
        public static bool ClickButtonDown
            => currentController.ClickButtonDown;

        /// <summary>
        /// Returns true for while the primary button (IndexTrigger/A/Touchpad/Click button) was released.
        /// </summary>
        public static bool ClickButtonUp
            => currentController.ClickButtonUp;

        /// <summary>
        /// Returns wether the primary action button (IndexTrigger/A/Touchpad/Click button) was down or not.
        /// Different from clickButton because if the platform don't have a button there some other input can be used like gestures for example.
        /// </summary>
        public static bool PrimaryAction
            => currentController.PrimaryAction;

        /// <summary>
        /// Returns true for while the primary action button (IndexTrigger/A/Touchpad/Click button) was down.
        /// Different from clickButtonDown because if the platform don't have a button there some other input can be used like gestures for example.
        /// </summary>
        public static bool PrimaryActionDown
            => currentController.PrimaryActionDown;

        /// <summary>
        /// Returns true for while the primary action button (IndexTrigger/A/Touchpad/Click button) was released.
        /// Different from clickButtonUp because if the platform don't have a button there some other input can be used like gestures for example.
        /// </summary>
        public static bool PrimaryActionUp
            => currentController.PrimaryActionUp;

        /// <summary>
        /// Returns wether the secondary action button (Handtrigger/B/Y) was down or not.
        /// </summary>
        public static bool SecondaryAction
            => currentController.SecondaryAction;

        /// <summary>
        /// Returns true for while the secondary action button (Handtrigger/B/Y) was down.
        /// </summary>
        public static bool SecondaryActionDown
            => currentController.SecondaryActionDown;

        /// <summary>
        /// Returns true for while the secondary action button (Handtrigger/B/Y) was released.
        /// </summary>
        public static bool SecondaryActionUp
            => currentController.SecondaryActionUp;

        /// <summary>
        /// Returns whether the touchpad/Thumbstick1 is being touched or not.
        /// </summary>
        public static bool IsTouching
            => currentController.IsTouching;

        /// <summary>
        /// Returns true during the frame the user pressed the touchpad/Thumbstick1.
        /// </summary>
        public static bool TouchDown
            => currentController.TouchDown;

        /// <summary>
        /// Returns true during the frame the user released the touchpad/Thumbstick1.
        /// </summary>
        public static bool TouchUp
            => currentController.TouchUp;

        /// <summary>
        /// Returns wether the back button was down or not.
        /// </summary>
        public static bool BackButton
            => currentController.BackButton;

        /// <summary>
        /// Returns true for while the back button is down.
        /// </summary>
        public static bool BackButtonDown
            => currentController.BackButtonDown;

        /// <summary>
        /// Returns true for while the back button was released.
        /// </summary>
        public static bool BackButtonUp
            => currentController.BackButtonUp;

        /// <summary>
        /// Returns wether the home button was down or not.
        /// </summary>
        public static bool HomeButton
            => currentController.HomeButton;

        /// <summary>
        /// Returns true for while the home button is down.
        /// </summary>
        public static bool HomeButtonDown
            => currentController.HomeButtonDown;

        /// <summary>
        /// Returns true for while the home button was released.
        /// </summary>
        public static bool HomeButtonUp
            => currentController.HomeButtonUp;

        /// <summary>
        /// Returns wether the volume plus button was down or not.
        /// </summary>
        public static bool VolumePlusButton
            => currentController.VolumePlusButton;

        /// <summary>
        /// Returns wether the volume minus button was down or not.
        /// </summary>
        public static bool VolumeMinusButton
            => currentController.VolumeMinusButton;

        /// <summary>
        /// Returns the delta value of the input axis.
        /// </summary>
        public static Vector2 scrollDelta
            => currentController.scrollDelta;

        /// <summary>
        /// Returns the touch/Thumbstick1 position in a Vector2. Range is 0 to 1 (0.5f meaning an zero axis value).
        /// </summary>
        public static Vector2 TouchPosition
            => currentController.TouchPosition;

        /// <summary>
        /// Returns the touch/Thumbstick1 horizontal position. Ranges from 0 to 1 (0.5f meaning an zero axis value).
        /// </summary>
        public static float TouchHorizontalAxis
            => currentController.TouchHorizontalAxis;

        /// <summary>
        /// Returns the touch/Thumbstick1 vertical position. Ranges from 0 to 1 (0.5f meaning an zero axis value).
        /// </summary>
        public static float TouchVerticalAxis
            => currentController.TouchVerticalAxis;

        /// <summary>
        /// Returns a Unity Action which returns boolean stating wether the HMD is being worn or not.
        /// </summary>
        public static UnityAction<bool> OnMountHMD
        {
            // Backed by a static on InputBase, so handlers are shared by every controller
            // instance.
            get => InputBase.OnMountHMD;
            set => InputBase.OnMountHMD = value;
        }

        /// <summary>
        /// Returns a Unity Action which returns a boolean stating that the touchpad was swiped. Works only for GearVR and Daydream.
        /// </summary>
        public static UnityAction<bool> OnSwipe
        {
            get => InputBase.OnSwipe;
            set => InputBase.OnSwipe = value;
        }
    }

    public enum ControllerType
    {
        Off,
        Touchpad,
        GearVR,
        Gamepad,
        Daydream,
        XRControllerLeft,
        XRControllerRight,
        EditorController
    }

    /// <summary>
    /// Powers of two so a prefab's supportedPlatform can combine several platforms, e.g. Oculus |
    /// Editor = 4 | 8 = 12.
    /// </summary>
    [Flags]
    public enum PlatformType
    {
        WindowsMixedReality = 1 << 0,
        Daydream = 1 << 1,
        Oculus = 1 << 2,
        Editor = 1 << 3
    }
}
