/*
 * Unity component that receives volume-key press and release messages by name from the Android
 * activity and exposes them as static button flags and callbacks.
 */
using System;
using UnityEngine;
namespace Solutions.Platforms
{
    public class AndroidVolumeKeyListener : MonoBehaviour
    {
        private const string NativeAndroidVolumeFunction = "initKeyEventListener";
        public static bool PlusButton = false;
        public static bool MinusButton = false;

        private const float Delay = 0.2f;

        public static Action<string,bool> OnKeyChange { get; set; }
        public static Action OnVolumeChange { get; set; }

        private void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void SetActivity(AndroidJavaObject activity)
        {
            // Passes this object's name to the activity's native listener setup so key events can
            // be sent back to this object by name.
            activity.Call(NativeAndroidVolumeFunction, gameObject.name);
        }

        private void KeyPressed(string keycode)
        {
            if(OnVolumeChange != null) OnVolumeChange();
            if(OnKeyChange != null) OnKeyChange(keycode,true);
            TurnActiveVolumeButton(keycode);
        }

        private void KeyReleased()
        {
            if(OnVolumeChange != null) OnVolumeChange();
            if(OnKeyChange != null) OnKeyChange(string.Empty,false);
            // The flags stay set for Delay seconds after release; a new press cancels the pending
            // reset in TurnActiveVolumeButton.
            Invoke("TurnOffVolumeButtons",Delay);
        }

        private void TurnActiveVolumeButton(string keycode)
        {
            // Only codes "24" and "25" set a flag; any other key still fires the callbacks and
            // cancels a pending reset.
            if(keycode == "24")
            {
                PlusButton = true;
            }
            else if(keycode == "25")
            {
                MinusButton = true;
            }
            CancelInvoke("TurnOffVolumeButtons");
        }

        private void TurnOffVolumeButtons()
        {
            PlusButton = false;
            MinusButton = false;
        }
    }
}
