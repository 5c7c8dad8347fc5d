/// <summary>
/// Static flag recording that a close button was clicked, shared globally.
/// </summary>
public class Close
{

    public static bool CloseButtonClicked;
}
