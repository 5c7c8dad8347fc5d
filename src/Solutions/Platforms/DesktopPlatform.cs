/*
 * Windows-player implementation of IPlatform with stubs for Android-only services: strings come
 * from the i18n Translator, volume persists in PlayerPrefs, and Google Photos sign-in goes through
 * AuthManager.
 */
using UnityEngine;

namespace Solutions.Platforms
{
    public class DesktopPlatform : IPlatform
    {
        public DesktopPlatform()
        {
            VrSdk = "Oculus";
        }

        public string VrSdk { get; private set; }
        public string VrHmd { get { return null; } }

        /// <summary>
        /// Only stored here; nothing in this class invokes it.
        /// </summary>
        public System.Action OnVolumeChange { get; set; }

        public void SetVolumeUiActive(bool active)
        {
        }

        public bool HasCloudData { get; set; }
        public string CloudData { get; set; }

        public string GetString(string resourceKey)
        {
            var text = Solutions.i18n.Translator.GetString(resourceKey);
            text = AndroidPlatform.ParseStringFormat(text);
            return text;
        }

        /// <summary>
        /// Returns the key itself, or "not found" for a null or empty key, without translation or
        /// quantity formatting.
        /// </summary>
        public string GetString(string resourceKey, int quantity)
        {
            return !string.IsNullOrEmpty(resourceKey) ? resourceKey : "not found";
        }

        public virtual bool IsOutOfStorage { get { return false; } }

        public bool IsDebugMode { get { return false; } }
        /// <summary>
        /// Never assigned in this class, so it reads as 0.
        /// </summary>
        public int FavoritesBucketId { get; private set; }

        /// <summary>
        /// Defaults to 1 when "DesktopVolume" has never been saved; any float is stored unchanged.
        /// </summary>
        public float Volume { get { return PlayerPrefs.GetFloat("DesktopVolume", 1f); } set { PlayerPrefs.SetFloat("DesktopVolume", value); } }

        public virtual bool VolumePlusButton { get; set; }

        public virtual bool VolumeMinusButton { get; set; }

        public virtual void Quit()
        {
            Application.Quit();
        }

        public void GooglePhotosAuth(string googleClientId)
        {
            GooglePhotosAPI.AuthManager.Authenticate(googleClientId);
        }

        public void DisconnectDlnaService()
        {

        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IPlatform
        /// reference.
        /// </summary>
        bool IPlatform.HasReticleSupport()
        {
            return true;
        }
    }
}
