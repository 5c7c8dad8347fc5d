/*
 * Oculus variant of AndroidPlatform that renders eye textures at 1.5x scale, quits through the
 * Oculus confirmation UI, and maps SetVolumeUiActive to inhibiting or allowing the system UX
 * through OVRPlugin.
 */
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine.XR;

namespace Solutions.Platforms
{
    public class OculusPlatform : AndroidPlatform
    {
        public const string vrSdk = "Oculus";
        public override string VrSdk { get { return vrSdk; } }

        /// <summary>
        /// Mirrors the last value sent to ovrp_SetInhibitSystemUX, starting true, so repeated
        /// enable or disable requests skip the native call.
        /// </summary>
        private bool platformUiActive = true;
        private Thread _reenableDelayedThread;

        /// <summary>
        /// Called with 1 to inhibit the system UX and 0 to restore it.
        /// </summary>
        [DllImport("OVRPlugin", EntryPoint = "ovrp_SetInhibitSystemUX")]
        private static extern void ovrp_SetInhibitSystemUX(int value);

        public OculusPlatform()
        {
            XRSettings.eyeTextureResolutionScale = 1.5f;
        }

        private void EnablePlatformUX()
        {
            if (!platformUiActive)
            {
                ovrp_SetInhibitSystemUX(0);
                platformUiActive = true;
            }
        }

        private void DisablePlatformUX()
        {
            if (platformUiActive)
            {
                ovrp_SetInhibitSystemUX(1);
                platformUiActive = false;
            }
        }

        public override void Quit()
        {
            OVRManager.PlatformUIConfirmQuit();
        }

        public override void SetVolumeUiActive(bool active)
        {
            if (active)
                EnablePlatformUX();
            else
                DisablePlatformUX();
        }
    }
}
