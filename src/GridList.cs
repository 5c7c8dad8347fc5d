/// <summary>
/// Static fields holding shared grid-list state with no logic of their own. They cover click flags
/// for the main list, side list, sort control and DLNA or USB sources, the selected contents, the
/// directory depth and back state, and refresh, timeout, reload, scan and loading requests; nothing
/// here resets them.
/// </summary>
public static class GridList
{
    public static bool MainListButtonClicked;
    public static Solutions.ContentManaging.Models.Content MainListSelectedFile;
    public static int DirectoryLevel;

    public static bool SideListButtonClicked;
    public static Solutions.ContentManaging.Models.Content SideListSelectedFile;
    public static Solutions.ContentManaging.Models.Content FirstGridSelectedFile;

    public static bool IsActive;

    public static bool SortByButtonClicked;

    public static BackUi.State BackUiState;

    public static bool RefreshSideList;

    public static bool TimeOut;

    public static bool ReloadContent;

    public static bool ScanServers;

    public static bool DLNAClick;
    public static bool USBClick;

    public static bool ShowLoading;
    public static bool HideLoading;

}
