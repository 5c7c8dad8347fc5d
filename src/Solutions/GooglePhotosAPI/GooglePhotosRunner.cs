using UnityEngine;

namespace Solutions.GooglePhotosAPI {
    /// <summary>
    /// Hidden host object whose only job is to run the client's coroutines; created on first use
    /// and kept across scene loads.
    /// </summary>
    public class GooglePhotosRunner : MonoBehaviour {
        private static GooglePhotosRunner _instance;

        public static GooglePhotosRunner Instance {
            get {
                if (_instance == null) {
                    var host = new GameObject("GooglePhotosAPI");
                    DontDestroyOnLoad(host);
                    _instance = host.AddComponent<GooglePhotosRunner>();
                }
                return _instance;
            }
        }
    }
}
