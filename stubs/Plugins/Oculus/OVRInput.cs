// Stand-in for the Oculus SDK's OVRInput (Oculus Integration, global namespace): controller buttons,
// touches, 2D axes, the active controller and controller poses, read the way the SDK reads them.
//
// There is no device. A host (a test program or a desktop runner) drives it:
//   SetActiveController(c)             which controller is in use (None at start);
//   SetButton / SetTouch / SetAxis2D    the raw state of a controller (default: the active one);
//   SetControllerPose                  its local rotation/position and whether position is tracked;
//   NextFrame()                        call once at the start of every frame, before the scripts'
//                                      Update: it commits the raw state, so during the frame Get
//                                      sees it, and GetDown/GetUp see the change since last frame;
//   ResetState()                       forgets everything.
// Poses and the active controller take effect at once; buttons and touches at the next NextFrame().
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    [Flags]
    public enum Button
    {
        None = 0,
        One = 0x00000001,
        Two = 0x00000002,
        Three = 0x00000004,
        Four = 0x00000008,
        Start = 0x00000100,
        Back = 0x00000200,
        PrimaryShoulder = 0x00001000,
        PrimaryIndexTrigger = 0x00002000,
        PrimaryHandTrigger = 0x00004000,
        PrimaryThumbstick = 0x00008000,
        PrimaryThumbstickUp = 0x00010000,
        PrimaryThumbstickDown = 0x00020000,
        PrimaryThumbstickLeft = 0x00040000,
        PrimaryThumbstickRight = 0x00080000,
        PrimaryTouchpad = 0x00000400,
        SecondaryShoulder = 0x00100000,
        SecondaryIndexTrigger = 0x00200000,
        SecondaryHandTrigger = 0x00400000,
        SecondaryThumbstick = 0x00800000,
        SecondaryThumbstickUp = 0x01000000,
        SecondaryThumbstickDown = 0x02000000,
        SecondaryThumbstickLeft = 0x04000000,
        SecondaryThumbstickRight = 0x08000000,
        SecondaryTouchpad = 0x00000800,
        DpadUp = 0x00000010,
        DpadDown = 0x00000020,
        DpadLeft = 0x00000040,
        DpadRight = 0x00000080,
        Up = 0x10000000,
        Down = 0x20000000,
        Left = 0x40000000,
        Right = unchecked((int)0x80000000),
        Any = ~None,
    }

    [Flags]
    public enum Touch
    {
        None = 0,
        One = Button.One,
        Two = Button.Two,
        Three = Button.Three,
        Four = Button.Four,
        PrimaryIndexTrigger = Button.PrimaryIndexTrigger,
        PrimaryThumbstick = Button.PrimaryThumbstick,
        PrimaryThumbRest = 0x00001000,
        PrimaryTouchpad = Button.PrimaryTouchpad,
        SecondaryIndexTrigger = Button.SecondaryIndexTrigger,
        SecondaryThumbstick = Button.SecondaryThumbstick,
        SecondaryThumbRest = 0x00100000,
        SecondaryTouchpad = Button.SecondaryTouchpad,
        Any = ~None,
    }

    [Flags]
    public enum Axis2D
    {
        None = 0,
        PrimaryThumbstick = 0x01,
        PrimaryTouchpad = 0x04,
        SecondaryThumbstick = 0x02,
        SecondaryTouchpad = 0x08,
        Any = ~None,
    }

    [Flags]
    public enum Controller
    {
        None = 0,
        LTouch = 0x00000001,
        RTouch = 0x00000002,
        Touch = LTouch | RTouch,
        Remote = 0x00000004,
        Gamepad = 0x00000010,
        Touchpad = 0x08000000,
        LTrackedRemote = 0x01000000,
        RTrackedRemote = 0x02000000,
        Active = unchecked((int)0x80000000),
        All = ~None,
    }

    private class ControllerState
    {
        public Button rawButtons, buttons, previousButtons;
        public Touch rawTouches, touches, previousTouches;
        public readonly Vector2[] axes = new Vector2[4];
        public Quaternion rotation = Quaternion.identity;
        public Vector3 position = Vector3.zero;
        public bool positionTracked;
    }

    // Axis flags in the order Get(Axis2D) looks at them.
    private static readonly Axis2D[] AxisOrder =
    {
        Axis2D.PrimaryThumbstick, Axis2D.SecondaryThumbstick, Axis2D.PrimaryTouchpad, Axis2D.SecondaryTouchpad,
    };

    private static readonly Dictionary<Controller, ControllerState> States = new Dictionary<Controller, ControllerState>();
    private static Controller activeController = Controller.None;

    // ---- host side ----

    /// <summary>Makes this controller the active one (None: no controller in use).</summary>
    public static void SetActiveController(Controller controller)
    {
        activeController = controller & ~Controller.Active;
    }

    /// <summary>Presses or releases a button (or several, as flags) from the next NextFrame() on.</summary>
    public static void SetButton(Button button, bool pressed, Controller controller = Controller.Active)
    {
        ControllerState s = StateFor(controller);
        if (s == null) return;
        if (pressed) s.rawButtons |= button;
        else s.rawButtons &= ~button;
    }

    /// <summary>Starts or ends a touch from the next NextFrame() on.</summary>
    public static void SetTouch(Touch touch, bool touching, Controller controller = Controller.Active)
    {
        ControllerState s = StateFor(controller);
        if (s == null) return;
        if (touching) s.rawTouches |= touch;
        else s.rawTouches &= ~touch;
    }

    /// <summary>Sets a 2D axis (thumbstick or touchpad position, -1..1 on each side).</summary>
    public static void SetAxis2D(Axis2D axis, Vector2 value, Controller controller = Controller.Active)
    {
        ControllerState s = StateFor(controller);
        if (s == null) return;
        for (int i = 0; i < AxisOrder.Length; i++)
        {
            if ((axis & AxisOrder[i]) != 0) s.axes[i] = value;
        }
    }

    /// <summary>Sets the controller's local rotation and position and whether the position is tracked.</summary>
    public static void SetControllerPose(Controller controller, Quaternion rotation, Vector3 position, bool positionTracked)
    {
        ControllerState s = StateFor(controller);
        if (s == null) return;
        s.rotation = rotation;
        s.position = position;
        s.positionTracked = positionTracked;
    }

    /// <summary>Starts a frame: the raw state becomes the current one, the current one the previous one.</summary>
    public static void NextFrame()
    {
        foreach (ControllerState s in States.Values)
        {
            s.previousButtons = s.buttons;
            s.buttons = s.rawButtons;
            s.previousTouches = s.touches;
            s.touches = s.rawTouches;
        }
    }

    /// <summary>Forgets all controllers and their state; no controller is active.</summary>
    public static void ResetState()
    {
        States.Clear();
        activeController = Controller.None;
    }

    // ---- the SDK's API, as the app calls it ----

    public static Controller GetActiveController()
    {
        return activeController;
    }

    public static bool Get(Button virtualMask, Controller controllerMask = Controller.Active)
    {
        foreach (ControllerState s in Matching(controllerMask))
        {
            if ((s.buttons & virtualMask) != 0) return true;
        }
        return false;
    }

    public static bool GetDown(Button virtualMask, Controller controllerMask = Controller.Active)
    {
        foreach (ControllerState s in Matching(controllerMask))
        {
            if ((s.buttons & ~s.previousButtons & virtualMask) != 0) return true;
        }
        return false;
    }

    public static bool GetUp(Button virtualMask, Controller controllerMask = Controller.Active)
    {
        foreach (ControllerState s in Matching(controllerMask))
        {
            if ((~s.buttons & s.previousButtons & virtualMask) != 0) return true;
        }
        return false;
    }

    public static bool Get(Touch virtualMask, Controller controllerMask = Controller.Active)
    {
        foreach (ControllerState s in Matching(controllerMask))
        {
            if ((s.touches & virtualMask) != 0) return true;
        }
        return false;
    }

    public static bool GetDown(Touch virtualMask, Controller controllerMask = Controller.Active)
    {
        foreach (ControllerState s in Matching(controllerMask))
        {
            if ((s.touches & ~s.previousTouches & virtualMask) != 0) return true;
        }
        return false;
    }

    public static bool GetUp(Touch virtualMask, Controller controllerMask = Controller.Active)
    {
        foreach (ControllerState s in Matching(controllerMask))
        {
            if ((~s.touches & s.previousTouches & virtualMask) != 0) return true;
        }
        return false;
    }

    /// <summary>The first non-zero axis among those in the mask, of the first matching controller.</summary>
    public static Vector2 Get(Axis2D virtualMask, Controller controllerMask = Controller.Active)
    {
        foreach (ControllerState s in Matching(controllerMask))
        {
            for (int i = 0; i < AxisOrder.Length; i++)
            {
                if ((virtualMask & AxisOrder[i]) != 0 && s.axes[i] != Vector2.zero) return s.axes[i];
            }
        }
        return Vector2.zero;
    }

    public static Quaternion GetLocalControllerRotation(Controller controllerType)
    {
        ControllerState s = Find(controllerType);
        return s != null ? s.rotation : Quaternion.identity;
    }

    public static Vector3 GetLocalControllerPosition(Controller controllerType)
    {
        ControllerState s = Find(controllerType);
        return s != null ? s.position : Vector3.zero;
    }

    public static bool GetControllerPositionTracked(Controller controllerType)
    {
        ControllerState s = Find(controllerType);
        return s != null && s.positionTracked;
    }

    // ---- state lookup ----

    private static Controller Resolve(Controller controller)
    {
        return (controller & Controller.Active) != 0 ? activeController : controller;
    }

    // The state of one controller, created on first use (null for None).
    private static ControllerState StateFor(Controller controller)
    {
        controller = Resolve(controller);
        if (controller == Controller.None) return null;
        ControllerState s;
        if (!States.TryGetValue(controller, out s))
        {
            s = new ControllerState();
            States[controller] = s;
        }
        return s;
    }

    // The state of the controller (or the first one set whose flags lie within the mask).
    private static ControllerState Find(Controller controller)
    {
        foreach (ControllerState s in Matching(controller))
        {
            return s;
        }
        return null;
    }

    // Every controller with state whose flags lie within the mask; the Active flag adds the active controller.
    private static IEnumerable<ControllerState> Matching(Controller controllerMask)
    {
        if ((controllerMask & Controller.Active) != 0)
            controllerMask = (controllerMask & ~Controller.Active) | activeController;
        if (controllerMask == Controller.None) yield break;
        foreach (KeyValuePair<Controller, ControllerState> pair in States)
        {
            if ((pair.Key & controllerMask) == pair.Key) yield return pair.Value;
        }
    }
}
