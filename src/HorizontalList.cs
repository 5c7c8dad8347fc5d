/*
 * Static current content item and button and loaded flags shared as global state.
 */
using Solutions.ContentManaging.Models;

public class HorizontalList
{

    public static Content CurrentFile;

    public static bool HorinzontalButtonClicked;
    public static bool ViewerFileLoaded;
}
