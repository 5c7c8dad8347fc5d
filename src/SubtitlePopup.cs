/*
 * Static subtitle popup state: click flags, the selected subtitle and language entries, alignment,
 * a style index and change flags shared globally.
 */
using VRGallery;

public class SubtitlePopup
{

    public static bool SubtitleListClicked;
    public static Subtitle CurrentSubtitleFile;
    public static bool LanguageButtonClicked;
    public static bool SubtitleButtonClicked;

    public static LangSubtitle CurrentLanguageFile;
    public static bool LanguageListButtonClicked;
    public static Alignment CurrentAlignment;
    public static int CurrentStyle;

    public static bool ChangeCurrentAlignment;
    public static bool ChangeCurrentStyle;
    public static bool StyleButtonClicked;
}
