// Stands in for androidvrframework.audio.AudioController (getInstance()): the device's music
// volume in steps 0..getMaxVolume(), kept between calls (setVolume clamps). Host/test settings:
// MaxVolume (15, Android's music stream), InitialVolume (7, the volume at first use).
namespace com.quavilor.androidvrframework.audio
{
    public class AudioController
    {
        public static int MaxVolume = 15;
        public static int InitialVolume = 7;

        private static AudioController _instance;
        private int _volume;

        public static AudioController getInstance()
        {
            if (_instance == null) _instance = new AudioController { _volume = InitialVolume };
            return _instance;
        }

        public int getMaxVolume() { return MaxVolume; }

        public int getCurrentVolume() { return _volume; }

        public void setVolume(int volume)
        {
            _volume = volume < 0 ? 0 : (volume > MaxVolume ? MaxVolume : volume);
        }
    }
}
