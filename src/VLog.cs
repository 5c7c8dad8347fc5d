/*
 * Shows messages on screen through one Text that the first VLog to wake claims; static Log
 * replaces or appends its text, and DelayOverride holds back later messages until a real-time
 * deadline.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VLog : MonoBehaviour {

    private static VLog _instance;
    private static Text text;

    private static bool delayOverride;
    private static float overrideTime;

    void Awake(){
        // Later copies are destroyed, so the static Text stays bound to the first one.
        if (_instance == null){
            _instance = this;
            text = GetComponent<Text>();
        } else {
            Debug.LogError ("A VLog already exists on scene. " + name + " game object is being destroyed.");
            Destroy(gameObject);
        }

        if (!GetComponent<Outline>()){
            gameObject.AddComponent<Outline>();
        }
    }

    public static void Log(string msg, bool concat = false){
        if (_instance == null){
            return;
        }
        
        if (delayOverride){
            // Example: DelayOverride(2) at 10s drops messages until 12s; the first call after that
            // clears the hold.
            if (Time.realtimeSinceStartup < overrideTime) {
                return;
            } else {
                delayOverride = false;
            }
        }

        if (concat){
            text.text += "\n" + msg;
        } else {
            text.text = msg;
        }
    }

    public static void DelayOverride(float seconds){
        delayOverride = true;
        // A new call replaces the deadline rather than extending it.
        overrideTime = Time.realtimeSinceStartup + seconds;
    }
}
