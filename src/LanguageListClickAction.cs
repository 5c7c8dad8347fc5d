/*
 * Toggles the language picked in the subtitle popup within the subtitle list. Any non-empty
 * message returned by the toggle is shown as a toast, with 2 as its second argument.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/LanguageListClick")]
public class LanguageListClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        var message = galleryController.SubtitleListController.ToggleLanguageSelection(SubtitlePopup.CurrentLanguageFile);

        if (!string.IsNullOrEmpty(message))
        {
            galleryController.ToastController.Show(message, 2);
        }
    }
}
