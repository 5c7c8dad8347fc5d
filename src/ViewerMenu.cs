/// <summary>
/// Static click flags for the viewer menu buttons, each false until some code sets it.
/// </summary>
public class ViewerMenu
{

    public static bool RotateClicked;

    public static bool SlideshowButtonClicked;
    public static bool ReorientButtonClicked;

    public static bool PlayButtonClicked;

    public static bool ViewModeButtonClicked;
    public static bool FilterButtonClicked;
    public static bool BrightnessButtonClicked;
}
