/// <summary>
/// Static state, so values persist across scene loads until reassigned.
/// </summary>
public static class Back
{
    public static float LastClickTime;

    public static bool ClickedOnce;
    public static bool ClickedTwice;

    public static float PressTime;
}
