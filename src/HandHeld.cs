/// <summary>
/// Static flags for the handheld menu buttons, an auto-hide timeout flag and the current menu type;
/// there is no logic of its own.
/// </summary>
public static class HandHeld
{
    public static bool RotateButtonClicked;

    public static bool SlideshowButtonClicked;

    public static bool VolumeButtonClicked;

    public static bool HomeButtonClicked;

    public static bool ReorientButtonClicked;

    public static bool BrightnessButtonClicked;
    public static bool AutoHideTimeout;
    public static HandheldMenuController.MenuType CurrentMenuType;
}
