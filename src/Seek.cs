/*
 * Static seek state shared by seek decisions and actions: flags, swipe start time, touch
 * accumulation and seek result.
 */
using UnityEngine;

public class Seek
{

    public static bool IsSeeking;
    public static bool IsSeekingBySwipe;
    public static bool Play;
    public static float startTime;
    public static Vector2 accumulatedTouch;
    public static Vector2 lastTouchPosition;
    public static bool HasSeek;
    public static double seekTime;
}
