/*
 * Averages colours: AppendColor sums the RGB channels and counts the colours, color returns the
 * mean, and GetKey sorts a colour into a coarse hex bucket.
 */
using UnityEngine;

public class ColorGroup {
    public int count = 0;
    float r = 0;
    float g = 0;
    float b = 0;

    public void AppendColor(Color c) {
        r += c.r;
        g += c.g;
        b += c.b;
        count += 1;
    }

    public Color color {
        get {
            return new Color(r / count, g / count, b / count);
        }
    }

    public static string GetKey(Color c) {
        // Snaps each channel to the nearest sixteenth (0.52 becomes 8/16 = 0.5), so close colours
        // share a key; c is a struct copy and alpha is not used.
        c.r = Mathf.Round(c.r * 16) / 16;
        c.g = Mathf.Round(c.g * 16) / 16;
        c.b = Mathf.Round(c.b * 16) / 16;
        return ColorUtility.ToHtmlStringRGB(c);
    }
}
