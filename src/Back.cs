/// <summary>
/// Static state, so values persist across scene loads until reassigned.
/// </summary>
public static class Back
{
    public static float LastClickTime;

    public static bool ClickedOnce;
    public static bool ClickedTwice;

    public static float PressTime;

    /// <summary>
    /// A press held longer is no click. With BackController's 0.5 s wait for a second click and a
    /// frame or two until the state graph reads it, a 0.2 s press still lands inside BackDecision's
    /// 0.75 s window.
    /// </summary>
    public const float LongClickTime = 0.2f;

    /// <summary>
    /// A second click this soon after the first makes a double click; equal to BackController's
    /// wait before it reports a single click.
    /// </summary>
    public const float MultipleClickTime = 0.5f;
}
