// Stands in for the app's Android activity (a UnityPlayerActivity subclass), i.e. the object
// UnityPlayer.currentActivity returns, with the calls the C# side makes on it:
//   getString(name)            the app's text of that resource name (Resources/strings.xml, see AppStrings);
//                              "" when the resources have no such name
//   getVrHmd()                 the headset model (Build.MODEL)
//   getApplicationContext()    the application Context
//   initKeyEventListener(go)   volume keys are reported to that object: "KeyPressed"(key code) / "KeyReleased"
//
// Host/test settings and inputs (static):
//   VrHmd        headset model string (default "Oculus Go"); "SM-R3250" makes the app show its
//                "OTG unsupported" message
//   StringsPath  strings file to read instead of <program folder>/Resources/strings.xml
//   PackageName  the application id
//   PressKey(code) / ReleaseKey()  a hardware key going down / up: as Android does, volume up (24) /
//                down (25) also step the music volume (AudioController), then the listener is told.
using System;
using AndroidDevice.Internal;

namespace com.unity3d.player
{
    public class UnityPlayerActivity : android.content.Context
    {
        public const int KEYCODE_VOLUME_UP = 24;
        public const int KEYCODE_VOLUME_DOWN = 25;

        public static string VrHmd = "Oculus Go";
        public static string StringsPath;
        public static string PackageName = "com.quavilor.android.app.vr.gallery2";

        private static string _keyListener;
        private readonly android.content.Context _application = new android.content.Context();

        public string getString(string name)
        {
            return AppStrings.Get(StringsPath, name) ?? string.Empty;
        }

        public string getVrHmd()
        {
            return VrHmd;
        }

        public override android.content.Context getApplicationContext()
        {
            return _application;
        }

        public void initKeyEventListener(string gameObjectName)
        {
            _keyListener = gameObjectName;
        }

        /// <summary>The object the key events go to (set by initKeyEventListener).</summary>
        public static string KeyListener
        {
            get { return _keyListener; }
        }

        /// <summary>A key goes down (a host's input).</summary>
        public static void PressKey(int keyCode)
        {
            var audio = com.quavilor.androidvrframework.audio.AudioController.getInstance();
            if (keyCode == KEYCODE_VOLUME_UP) audio.setVolume(audio.getCurrentVolume() + 1);
            else if (keyCode == KEYCODE_VOLUME_DOWN) audio.setVolume(audio.getCurrentVolume() - 1);
            if (_keyListener != null) UnityPlayer.UnitySendMessage(_keyListener, "KeyPressed", keyCode.ToString());
        }

        /// <summary>The key comes up (a host's input).</summary>
        public static void ReleaseKey()
        {
            if (_keyListener != null) UnityPlayer.UnitySendMessage(_keyListener, "KeyReleased", string.Empty);
        }
    }
}
