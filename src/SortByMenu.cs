/*
 * Static cancel and apply click flags for the sort-by menu.
 */
using UnityEngine;

public class SortByMenu
{

    public static bool CancelButtonClicked;
    public static bool ApplyButtonClicked;
}
