/// <summary>
/// Static flag marking that the splash deeplink flow has finished.
/// </summary>
public class Splash
{

    public static bool FinishDeeplinkFlow;
}
