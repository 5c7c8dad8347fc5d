// Stand-in for the Unity engine's audio (UnityEngine.AudioModule): AudioSource and AudioClip.
//
// No sound is made. An AudioSource keeps its state (clip, volume, playing, time) and advances its play
// position with Time.deltaTime × pitch every frame, stopping at the clip's end unless it loops. One-shots
// are counted while their clip would still be sounding (isPlaying is true meanwhile, as in Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sound: a name and a length (samples / frequency).</summary>
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples < 0 || channels <= 0 || frequency <= 0)
                throw new ArgumentException("AudioClip.Create: bad parameters (" + lengthSamples + ", " + channels + ", " + frequency + ")");
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    /// <summary>Plays a clip; here it tracks play state and position.</summary>
    public sealed class AudioSource : Behaviour
    {
        private bool _playing, _paused;
        private readonly List<float> _oneShotsLeft = new List<float>();

        public AudioClip clip { get; set; }
        public float volume { get { return _volume; } set { _volume = Math.Clamp(value, 0f, 1f); } }
        private float _volume = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        /// <summary>Play position in seconds.</summary>
        public float time { get; set; }

        /// <summary>The clip (or a one-shot) is playing.</summary>
        public bool isPlaying { get { return (_playing && !_paused) || _oneShotsLeft.Count > 0; } }

        /// <summary>How many one-shots have been started on this source (host read-back).</summary>
        public int oneShotCount { get; private set; }

        /// <summary>The clip of the last one-shot started (host read-back).</summary>
        public AudioClip lastOneShotClip { get; private set; }

        public void Play()
        {
            if (ReferenceEquals(clip, null) || clip == null) return; // nothing to play
            _playing = true;
            _paused = false;
            time = 0f;
        }

        public void Pause()
        {
            if (_playing) _paused = true;
        }

        public void UnPause() { _paused = false; }

        public void Stop()
        {
            _playing = false;
            _paused = false;
            time = 0f;
            _oneShotsLeft.Clear();
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (ReferenceEquals(clip, null) || clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            oneShotCount++;
            lastOneShotClip = clip;
            if (clip.length > 0f) _oneShotsLeft.Add(clip.length);
        }

        private void Start()
        {
            if (playOnAwake) Play();
        }

        private void Update()
        {
            float dt = Time.deltaTime * Math.Abs(pitch);
            for (int k = _oneShotsLeft.Count - 1; k >= 0; k--)
            {
                _oneShotsLeft[k] -= dt;
                if (_oneShotsLeft[k] <= 0f) _oneShotsLeft.RemoveAt(k);
            }
            if (!_playing || _paused || clip == null) return;
            time += dt;
            float len = clip.length;
            if (time >= len)
            {
                if (loop && len > 0f) time %= len;
                else { _playing = false; time = 0f; }
            }
        }
    }
}
