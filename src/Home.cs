/// <summary>
/// Static home-menu selection, starting at None, plus a permission-denied flag.
/// </summary>
public static class Home
{
    public static HomeMenu SelectedMenu = HomeMenu.None;
    public static bool DenyPermision;
}
