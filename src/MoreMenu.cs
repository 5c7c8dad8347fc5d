/// <summary>
/// Static click flags for more-menu buttons; the view-mode flag is cleared by the decision that
/// reads it.
/// </summary>
public class MoreMenu
{

    public static bool ViewModeMenuButtonClicked;
    public static bool VideoListButtonClicked;
    public static bool BrightnessButtonClicked;
    public static bool SubtitleButtonClicked;
    public static bool ReorientButtonClicked;
}
