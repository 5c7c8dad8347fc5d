/*
 * Wraps a Java audio singleton so Unity code can read and set the device volume as a 0–1 fraction.
 * The constructor fetches the singleton and its maximum once, the private Volume property calls
 * into Java on every get and set, and NormalizedVolume scales between the two ranges.
 */
using UnityEngine;

namespace Solutions.Platforms
{
    public class AndroidAudioController
    {
        private readonly AndroidJavaObject _audioControllerInstance;

        private int currentVolume;
        private int maxVolume;

        public AndroidAudioController()
        {
            var audioControllerClass = new AndroidJavaClass("com.quavilor.androidvrframework.audio.AudioController");
            _audioControllerInstance = audioControllerClass.CallStatic<AndroidJavaObject>("getInstance");
            maxVolume = _audioControllerInstance.Call<int>("getMaxVolume");
            currentVolume = Volume;
        }

        /// <summary>
        /// Each get queries Java and refreshes the cached currentVolume, which the NormalizedVolume
        /// setter compares against to skip redundant setVolume calls.
        /// </summary>
        private int Volume
        {
            get
            {
                currentVolume = _audioControllerInstance.Call<int>("getCurrentVolume");
                return currentVolume;
            }
            set
            {
                currentVolume = value;
                _audioControllerInstance.Call("setVolume", currentVolume);
            }
        }

        public float NormalizedVolume
        {
            get { return ((float)Volume) / maxVolume; }
            set
            {
                // Truncates toward zero: with maxVolume 15 and value 0.5, 7.5 becomes 7.
                var vol = (int)(maxVolume * value);
                if (vol != currentVolume)
                {
                    Volume = vol;
                }
            }
        }
    }
}
