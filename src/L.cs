/*
 * Static logging helpers that print to the Unity console; d prefixes each message with the calling
 * class and method.
 */
using UnityEngine;

public class L : MonoBehaviour{

	//Debugging 
	public static void d(string msg){
		var stackTrace = new System.Diagnostics.StackTrace();
		var frame = stackTrace.GetFrame(1);
		string theClass = frame.GetMethod().DeclaringType.ToString();
		string theMethod = frame.GetMethod().Name;
		print (theClass + " " + theMethod + " " + msg);
	}

	public static void log(string msg) {
		print (msg);
	}

}
