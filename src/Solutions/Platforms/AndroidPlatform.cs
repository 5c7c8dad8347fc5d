/*
 * Shared Android implementation of IPlatform that forwards most queries to a Java media-controller
 * singleton and to the Unity player activity. Construction fetches both, switches development mode
 * off, picks up any pending Google Photos sign-in code and caches the headset name. Subclasses
 * supply the VR SDK name, quitting and volume UI. Localized strings come from the activity and are
 * converted from Java-style specifiers to .NET composite format by ParseStringFormat, which
 * DesktopPlatform also reuses.
 */
using Solutions.GooglePhotosAPI;
using UnityEngine;

namespace Solutions.Platforms
{
    public abstract class AndroidPlatform : IPlatform
    {
        private readonly AndroidJavaObject _instance;
        /// <summary>
        /// Static and reassigned by every constructor run, so all instances share the activity from
        /// the most recent construction.
        /// </summary>
        private static AndroidJavaObject _activity;

        private bool _hasCloudData;
        private string _cloudData;

        public const string GooglePhotosRedirectUri = "com.quavilor.android.app.vr.gallery2:/oauth2redirect";

        public abstract string VrSdk { get; }

        public abstract void Quit();
        public abstract void SetVolumeUiActive(bool active);

        /// <summary>
        /// Field initializers run before the constructor body, so the audio controller reaches into
        /// Java before the activity and media controller are fetched.
        /// </summary>
        private readonly AndroidAudioController _audioController = new AndroidAudioController();
        protected AndroidPlatform()
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            var mediaControllerClass = new AndroidJavaClass("com.quavilor.vrgallery.mediaprovider.MediaController");
            _instance = mediaControllerClass.CallStatic<AndroidJavaObject>("getInstance");

            SetDevelopmentMode();
            SetupGooglePhotos();

            vrHmd = _activity.Call<string>("getVrHmd");
        }

        string vrHmd;
        public string VrHmd { get { return vrHmd; } }

        private void SetupGooglePhotos()
        {
            var code = _instance.Call<string>("getGoogleCode");

            GooglePhotos.SetRedirectURI(GooglePhotosRedirectUri);

            // An empty code means no pending sign-in; otherwise the code goes to GooglePhotos, the
            // sign-in notification is dismissed and the code is exposed as CloudData.
            _hasCloudData = false;
            if (code != string.Empty)
            {
                _cloudData = code;
                GooglePhotos.SetCode(code);

                _instance.Call("dismissSignInNotification");
                _hasCloudData = true;
            }
        }

        private void SetDevelopmentMode()
        {
            bool dev = false;
            _instance.Call("setDevelopmentMode", dev);
        }

        public bool IsDebugMode
        {
            get { return _instance.Call<bool>("getDebugMode"); }
        }

        public int FavoritesBucketId
        {
            get { return _instance.Call<int>("getFavoritesBucketId"); }
        }

        /// <summary>
        /// Kept in a static on AndroidVolumeKeyListener, so one callback is shared by every
        /// platform instance and fired by that listener on key press and release.
        /// </summary>
        public System.Action OnVolumeChange
        {
            get { return AndroidVolumeKeyListener.OnVolumeChange; }
            set { AndroidVolumeKeyListener.OnVolumeChange = value; }
        }

        /// <summary>
        /// If the string contains any "%s", every "%s" becomes "{0}" and it returns at once,
        /// leaving positional specifiers untouched. Otherwise each "%n$s" becomes "{n-1}": "%1$s of
        /// %2$s" turns into "{0} of {1}". "%%" is stepped over, and a trailing "%" or a "%" with no
        /// later "$s" ends the scan.
        /// </summary>
        public static string ParseStringFormat(string s)
        {
            if(s.IndexOf("%s", System.StringComparison.Ordinal)!=-1)
            {
                s = s.Replace("%s", "{0}");
                return s;
            }

            int i;
            var offset = 0;
            while ((i = s.IndexOf('%', offset)) != -1)
            {
                if(i == s.Length - 1)
                    break;
                else if(s[i+1] == '%')
                {
                    offset = i + 2;
                    continue;
                }
                var j = s.IndexOf("$s", i, System.StringComparison.Ordinal);
                if (j == -1)
                    break;
                var specifier = s.Substring(i, j + 2 - i);
                var position = s.Substring(i + 1, j - i-1);
                // The text between "%" and "$s" must parse as a short; one-based Java positions
                // become zero-based .NET indexes.
                short val = System.Convert.ToInt16(position);
                val--;
                s = s.Replace(specifier, "{"+val+"}");
                offset = j;
            }

            return s;
        }

        public string GetString(string resourceKey)
        {
            var s = _activity.Call<string>("getString", resourceKey);
            s = ParseStringFormat(s);

            // A missing or empty resource shows as the key wrapped in colons, e.g. ":title:".
            return !string.IsNullOrEmpty(s) ? s : (":" + resourceKey + ":");
        }

        public string GetString(string resourceKey, int quantity)
        {
            // The count goes in through "%d" first: "%d photos" becomes "{0} photos", then "3
            // photos" for quantity 3.
            var s = _activity.Call<string>("getString", resourceKey).Replace("%d", "{0}");
            s = ParseStringFormat(s);
            s = string.Format(s, quantity);
            return !string.IsNullOrEmpty(s) ? s : (":" + resourceKey + ":");
        }

        /// <summary>
        /// The native check reports whether minimum free storage is available, so the result is
        /// inverted.
        /// </summary>
        public bool IsOutOfStorage { get { return !_instance.Call<bool>("checkMinimumStorageAvailable"); } }

        public virtual float Volume
        {
            get { return _audioController.NormalizedVolume; }
            set { _audioController.NormalizedVolume = value; }
        }

        public virtual bool VolumePlusButton { get { return AndroidVolumeKeyListener.PlusButton; } }

        public virtual bool VolumeMinusButton { get { return AndroidVolumeKeyListener.MinusButton; } }

        public virtual bool HasCloudData
        {
            get { return _hasCloudData; }
            set { _hasCloudData = value; }
        }

        public string CloudData
        {
            get { return _cloudData; }
            set { _cloudData = value; }
        }

        public void GooglePhotosAuth(string googleClientId)
        {
            GooglePhotos.SetRedirectURI(GooglePhotosRedirectUri);
            _instance.Call("notifyOnNextUnmount", googleClientId, GooglePhotosRedirectUri);
        }

        public void DisconnectDlnaService()
        {
            _instance.Call("disconnectDlnaService");
        }

        public bool HasReticleSupport()
        {
            return _instance.Call<bool>("hasReticleSupport");
        }
    }
}
