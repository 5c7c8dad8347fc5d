/// <summary>
/// Static flag recording a click on a viewer view mode.
/// </summary>
public class ViewerViewMode
{

    public static bool ClickedViewMode;
}
