// Stand-in for the Oculus SDK's OVRManager (Oculus Integration, global namespace): the headset
// mount events and the system quit-confirmation dialog.
//
// There is no headset. A host raises the events with RaiseHMDMounted()/RaiseHMDUnmounted() (or
// SetHMDMounted(bool), which raises only on a change) and learns of quit requests through
// PlatformUIConfirmQuitRequested / PlatformUIConfirmQuitCount.
using System;
using UnityEngine;

public class OVRManager : MonoBehaviour
{
    /// <summary>Raised when the user puts the headset on.</summary>
    public static event Action HMDMounted;

    /// <summary>Raised when the user takes the headset off.</summary>
    public static event Action HMDUnmounted;

    /// <summary>Host side: raised each time the app asks for the system's quit confirmation.</summary>
    public static event Action PlatformUIConfirmQuitRequested;

    /// <summary>Host side: how many times the app asked for the system's quit confirmation.</summary>
    public static int PlatformUIConfirmQuitCount { get; private set; }

    /// <summary>Whether the headset is on (true at start, as when the app is launched in it).</summary>
    public static bool isUserPresent { get; private set; } = true;

    /// <summary>Shows the system dialog that asks whether to quit; here it only tells the host.</summary>
    public static void PlatformUIConfirmQuit()
    {
        PlatformUIConfirmQuitCount++;
        if (PlatformUIConfirmQuitRequested != null) PlatformUIConfirmQuitRequested();
    }

    /// <summary>Host side: the headset was put on.</summary>
    public static void RaiseHMDMounted()
    {
        isUserPresent = true;
        if (HMDMounted != null) HMDMounted();
    }

    /// <summary>Host side: the headset was taken off.</summary>
    public static void RaiseHMDUnmounted()
    {
        isUserPresent = false;
        if (HMDUnmounted != null) HMDUnmounted();
    }

    /// <summary>Host side: sets whether the headset is on, raising the matching event only on a change.</summary>
    public static void SetHMDMounted(bool mounted)
    {
        if (mounted == isUserPresent) return;
        if (mounted) RaiseHMDMounted();
        else RaiseHMDUnmounted();
    }

    /// <summary>Host side: forgets the subscribers and the counters; the headset is on.</summary>
    public static void ResetState()
    {
        HMDMounted = null;
        HMDUnmounted = null;
        PlatformUIConfirmQuitRequested = null;
        PlatformUIConfirmQuitCount = 0;
        isUserPresent = true;
    }
}
