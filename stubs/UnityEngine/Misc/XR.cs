// Stand-in for the Unity engine's XR settings (UnityEngine.XR, VRModule): host-settable statics.
// Defaults are those of the app's Android headset build: XR on, the "Oculus" device loaded.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled { get; set; } = true;
        public static bool isDeviceActive { get; set; } = true;

        /// <summary>Name of the loaded XR device ("Oculus", "daydream", "" for none).</summary>
        public static string loadedDeviceName { get; set; } = "Oculus";

        public static string[] supportedDevices { get; set; } = { "Oculus" };

        /// <summary>Eye texture size relative to the device default.</summary>
        public static float eyeTextureResolutionScale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        private static float _scale = 1f;

        public static float renderViewportScale
        {
            get { return _viewport; }
            set { _viewport = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
        private static float _viewport = 1f;

        /// <summary>Per-eye texture size at scale 1 (host-settable); scaled by eyeTextureResolutionScale.</summary>
        public static int deviceEyeTextureWidth { get; set; } = 1440;
        public static int deviceEyeTextureHeight { get; set; } = 1440;
        public static int eyeTextureWidth { get { return (int)(deviceEyeTextureWidth * _scale); } }
        public static int eyeTextureHeight { get { return (int)(deviceEyeTextureHeight * _scale); } }
    }
}
