/*
 * Formats a time in seconds as a zero-padded hours:minutes:seconds string for display.
 */
using System;
using UnityEngine;


public class Utils : MonoBehaviour {

    public static string FormatTime(double seconds) {
        // Negative or NaN input gives "--:--".
        if (seconds < 0D || double.IsNaN(seconds)) {
            return "--:--";
        }

        // Each unit is floored from the raw seconds, so fractions are dropped: 59.9 seconds gives
        // "00:00:59".
        double wholeSeconds = Math.Floor(seconds);
        double minutes = Math.Floor(seconds/60);
        double hours = Math.Floor(minutes/60);

        // 3725 seconds formats as "01:02:05".
        return string.Format("{0:00}:{1:00}:{2:00}", hours%60, minutes%60, wholeSeconds%60);
    }
}
