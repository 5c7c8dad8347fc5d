/*
 * Static front door that picks one IPlatform when first touched and forwards every call to it. The
 * static constructor chooses DaydreamPlatform or OculusPlatform on Android by the loaded XR device
 * name, and DesktopPlatform in a Windows player. That instance, held in a readonly field, serves
 * the rest of the process.
 */
using UnityEngine;
using System;

namespace Solutions.Platforms
{
    public static class PlatformService
    {
        /// <summary>
        /// Assigned only for Android and Windows players, so the forwarding members below require
        /// one of those runtimes.
        /// </summary>
        private static readonly IPlatform Current;

        static PlatformService()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                {
                    // Any loaded device other than exactly "daydream", including none, falls
                    // through to OculusPlatform.
                    if (UnityEngine.XR.XRSettings.loadedDeviceName == DaydreamPlatform.vrSdk)
                        Current = new DaydreamPlatform();
                    else
                        Current = new OculusPlatform();
                    break;
                }
                case RuntimePlatform.WindowsPlayer:
                {
                    Current = new DesktopPlatform();
                    break;
                }
            }
        }

        public static string VrSdk { get { return Current.VrSdk; } }
        public static string VrHmd { get { return Current.VrHmd; } }

        public static string GetString(string resourceKey) { return Current.GetString(resourceKey); }
        public static string GetString(string resourceKey, int quantity) { return Current.GetString(resourceKey, quantity); }

        public static bool IsOutOfStorage { get { return Current.IsOutOfStorage; } }

        public static bool HasCloudData { get { return Current.HasCloudData; } set { Current.HasCloudData = value; } }
        /// <summary>
        /// A read-write property over the platform's CloudData, not a method.
        /// </summary>
        public static string GetCloudData { get { return Current.CloudData; } set { Current.CloudData = value; } }

        public static float Volume
        {
            get { return Current.Volume; }
            set { Current.Volume = value; }
        }

        public static Action OnVolumeChange
        {
            get { return Current.OnVolumeChange; }
            set { Current.OnVolumeChange = value; }
        }

        public static void SetVolumeUiActive(bool active)
        {
            Current.SetVolumeUiActive(active);
        }

        public static bool VolumePlusButton { get { return Current.VolumePlusButton; } }
        public static bool VolumeMinusButton { get { return Current.VolumeMinusButton; } }

        public static bool IsDebugMode { get { return Current.IsDebugMode; } }
        public static int FavoritesBucketId { get { return Current.FavoritesBucketId; } }

        public static void Quit()
        {
            Current.Quit();
        }

        /// <summary>
        /// Checks only Unity's reachability flag, which reports whether a network route exists
        /// rather than contacting any server.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void GooglePhotosAuth()
        {
            // The client id comes from PrivateVars; DesktopPlatform authenticates immediately,
            // while AndroidPlatform asks the Java side to notify on its next unmount.
            Current.GooglePhotosAuth(GooglePhotosAPI.PrivateVars.googleClientId);
        }

        public static void DisconnectDlna()
        {
            Current.DisconnectDlnaService();
        }

        public static bool SupportReticle()
        {
            return Current.HasReticleSupport();
        }
    }
}
