/*
 * MonoBehaviour holding only static flags for player menu buttons and long presses, so every field
 * is shared state, not per-instance.
 */
using UnityEngine;

public class PlayerMenu : MonoBehaviour
{

    public static bool PlayPauseButtonClicked;

    public static bool FastForwardButtonClicked;
    public static bool RewindButtonClicked;
    public static bool VolumeButtonClicked;
    public static bool MoreMenuButtonClicked;

    public static bool FastForwardLongPress;
    public static bool RewindLongPress;

    public static bool AspectRatioButtonClicked;
}
