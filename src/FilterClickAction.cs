/*
 * Applies the filter of the item selected in the horizontal list to the file open in the viewer.
 * The filter is stored under the file's cloud id when it has one, else under its local id. The
 * action then refreshes the list buttons, rebuilds the viewer list and logs the filter name to
 * analytics.
 */
using Quabevia;
using UnityEngine;
using Filter = Grid.Controllers.FilterController;
using VRGallery;
using Solutions.SAnalytics;
using GEvents = GalleryEvents.SelectedFilter;

[CreateAssetMenu(menuName = "PluggableAI/Actions/FilterClick")]
public class FilterClickAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController myController = (GalleryStateController)controller;
        ClickFilterList(myController);
    }

    static void ClickFilterList(GalleryStateController controller)
    {
        HorizontalList.ViewerFileLoaded = false;

        // HorizontalList.CurrentFile must be a Media here, since its FilterId is read straight
        // away.
        Media file = HorizontalList.CurrentFile as Media;

        Viewer.CurrentFile.FilterId = file.FilterId;

        string mediaId = string.Empty;

        // Files without a cloud id fall back to the numeric local id as text, e.g. Id 42 becomes
        // "42".
        if (string.IsNullOrEmpty(Viewer.CurrentFile.CloudId))
        {
            mediaId = Viewer.CurrentFile.Id.ToString();
        }
        else
        {
            mediaId = Viewer.CurrentFile.CloudId;
        }
        Filter.GetInstance().SetFilterInMedia(mediaId, file.FilterId);
        

        controller.HorizontalListController.UpdateButtonInteractable(HorizontalList.CurrentFile);
        controller.ViewerListController.RecreateList(true);

        SAnalytics.RegisterEvent(GEvents.ByFilterName(HorizontalList.CurrentFile.DisplayName));
    }
}
