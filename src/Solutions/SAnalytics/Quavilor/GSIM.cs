/*
 * Sends feature logs to a Java utility class through Unity's Android JNI bridge. The static
 * constructor runs on first use, taking the application context from the current Unity activity
 * and creating the Java object. InsertLog then passes that context with every call.
 */
using UnityEngine;

namespace Solutions.SAnalytics.Quavilor
{
    public static class GSIM
    {
        private static readonly AndroidJavaObject Gsim;
        private static readonly AndroidJavaObject Context;

        static GSIM()
        {
            Debug.Log("GSIM :: START");

            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

            Context = activity.Call<AndroidJavaObject>("getApplicationContext");
            Gsim = new AndroidJavaObject("com.quavilor.androidvrcommon.utils.GSIMUtils");
        }

        public static void InsertLog(string featureCode, string extra = null, object value = null)
        {
            Gsim_CallStatic("insertLog", featureCode, extra, value);
        }

        private static void Gsim_CallStatic(string methodName, string featureCode, string extra = null, object value = null)
        {
            if (Gsim != null)
            {
                // Invokes a static Java method through the instance; a null extra or value goes
                // across as a null argument.
                Gsim.CallStatic(methodName, Context, featureCode, extra, value);
            }
        }
    }

}
