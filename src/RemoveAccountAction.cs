/*
 * Removes the selected cloud account and hides the cloud header. When accounts remain, it sets the
 * header email from the last saved account, then flags the grid to reload content.
 */
using Solutions.GooglePhotosAPI;
using Solutions.ContentManaging;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/RemoveAccount")]
public class RemoveAccountAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController) controller;
        RemoveAccount(contr);
    }

    private static void RemoveAccount(GalleryStateController controller)
    {
        // The user name is the text before the first slash: "x/y" gives "x", and a name with no
        // slash is used whole.
        var username = Cloud.AccountListFileSelected.DisplayName.Split('/')[0];

        var count = AccountManager.Remove(username);

        controller.CloudHeaderController.Hide(false, null);

        if (count > 0)
        {
            controller.CloudHeaderController.SetEmailText(PlayerPrefs.GetString("LastGoogleCloudAccount"));
        }

        GridList.ReloadContent = true;
    }
}
