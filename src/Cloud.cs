/*
 * Static flags and a selected content item that cloud account screens share as global state; each
 * field defaults to false or null.
 */
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging.ContentList;

public class Cloud
{
    public static bool AddNewAccountButtonClicked;
    public static bool RemoveAccountButtonClicked;

    public static bool AccountButtonClicked;

    public static bool CancelButtonClicked;
    public static Content AccountListFileSelected;
    public static bool AcceptButtonClicked;
    public static bool StartAppByCloud;
}
