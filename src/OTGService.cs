/*
 * Stores the mount root passed to OnOtgMountChange in a static field, sets otgConnected when it is
 * non-empty, and raises GridList.SideListButtonClicked while the Storage menu is selected.
 */
using UnityEngine;

public class OTGService : MonoBehaviour
{
    public static string otgRoot;
    public static bool otgConnected;

    public void OnOtgMountChange(string otgRoot)
    {
        OTGService.otgRoot = otgRoot;
        if(string.IsNullOrEmpty(OTGService.otgRoot))
        {
            otgConnected = false;
        }
        else
        {
            otgConnected = true;
        }
        if(Home.SelectedMenu == HomeMenu.Storage)
        {
            GridList.SideListButtonClicked = true;
        }
    }
}
