/// <summary>
/// Static headset-mounted flag; it starts true, so mount checks pass until something clears it.
/// </summary>
public class HMD
{
    public static bool Mounted = true;
}
