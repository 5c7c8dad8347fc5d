/// <summary>
/// Holds a brightness level and a changed flag as static, process-wide state.
/// </summary>
public class Brightness
{

    public static float BrightnessValue;
    public static bool BrightnessChangedValue;
}
