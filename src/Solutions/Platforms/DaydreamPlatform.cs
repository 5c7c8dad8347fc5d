/*
 * Daydream variant of AndroidPlatform: renders eye textures at scale 1, and Quit and
 * SetVolumeUiActive do nothing.
 */
using UnityEngine.XR;

namespace Solutions.Platforms
{
    public class DaydreamPlatform : AndroidPlatform
    {
        public DaydreamPlatform()
        {
            XRSettings.eyeTextureResolutionScale = 1f;
        }

        /// <summary>
        /// PlatformService compares this with XRSettings.loadedDeviceName to choose this platform.
        /// </summary>
        public static string vrSdk = "daydream";
        public override string VrSdk  { get { return vrSdk; } }

        public override void Quit() { }

        public override void SetVolumeUiActive(bool active) { }
    }
}
