/*
 * Moves from the grid to the viewer. HideGrid locks the controller, remembers whether the side
 * list was active, hides the grid panels and passes StartViewer to the main list's Hide as its
 * callback. StartViewer resets and shows the viewer UI, wires the viewer list's load delegate,
 * maps the grid's provider type to a viewer type with ChooseProvider, builds that provider from
 * the matching selection, sets the clicked file as the scroll target and unlocks.
 */
using Quabevia;
using UnityEngine.Events;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/OpenViewer")]
public class OpenViewerAction : Action
{
	public override void Act(StateController controller)
	{
		GalleryStateController galleryStateController = (GalleryStateController) controller;
		HideGrid(galleryStateController, () => StartViewer(galleryStateController));
	}

	private static void HideGrid(GalleryStateController controller, UnityAction callback = null)
	{
		// Paired with the Unlock at the end of StartViewer; if the Hide callback never runs, the
		// controller stays locked.
		controller.Lock();

		// Read before the side list is hidden, so it records the state the grid had.
		GridList.IsActive = controller.SideListController.isActiveAndEnabled;
		controller.SideListController.Hide();
		controller.ScreenTitleController.Hide();
		controller.MainListController.Hide(callback);
		// Cleared so a recreate hook from the grid, such as the media-server loading hook, does
		// not fire for the viewer.
		controller.MainListController.OnRecreate = null;
	}

	/// <summary>
	/// Load delegate of the viewer list: marks the current file as changed and casts the content to
	/// TexturedFile; null, as passed by OnRecreate, sets CurrentFile to null, and any non-textured
	/// item throws InvalidCastException.
	/// </summary>
	private static void UpdateViewerFile(Solutions.ContentManaging.Models.Content file)
	{
		Viewer.CurrentFileUpdated = true;
		Viewer.CurrentFile = (Solutions.ContentManaging.Models.TexturedFile)file;
	}

	private static void StartViewer(GalleryStateController controller)
    {
        // Applies the saved brightness; PlayerPrefs.GetFloat returns 0 when the key was never
        // saved.
        controller.SkyboxController.ChangeValue(UnityEngine.PlayerPrefs.GetFloat("Brightness"));
        controller.BackUiController.SetState(BackUi.State.Back);
        controller.BackUiController.Show();
        controller.AngleViewerController.SelectFrontButton();
        controller.ViewerController.ResetViewer();

        HandHeld.CurrentMenuType = HandheldMenuController.MenuType.ViewerMenu;

        controller.LoadingController.Show(null);

        Viewer.FirstFile = true;

        controller.ViewerListController.SetActive(true);
        controller.ViewerListController.CanRecreate = false;
        controller.ViewerListController.SetCurrentLoadDelegate(UpdateViewerFile);
        controller.ViewerListController.OnRecreate = () => UpdateViewerFile(null);
		var selectedProviderType = ChooseProvider (controller.MainListController.GetProviderType ());
        Solutions.ContentManaging.Interfaces.IContentProvider provider;

		// These four viewer types are built from FirstGridSelectedFile, the entry recorded when
		// the grid was opened; every other type uses the side-list selection, or the main-list one
		// when the side selection is null. Example: a USB grid gives Usb, then UsbViewer, then the
		// first grid selection.
		switch (selectedProviderType) 
		{
		case Solutions.ContentManaging.ProviderType.RecommendedContentViewerList:
		case Solutions.ContentManaging.ProviderType.UsbViewer:
		case Solutions.ContentManaging.ProviderType.StoryViewerList:
		case Solutions.ContentManaging.ProviderType.DlnaViewer:

			provider = Platforms.Generic.ProviderFactory.Get (selectedProviderType, GridList.FirstGridSelectedFile);
			break;

        default:
			provider = Platforms.Generic.ProviderFactory.Get(selectedProviderType, GridList.SideListSelectedFile ?? GridList.MainListSelectedFile);
			break;
		}

		// The clicked item is set as the scroll target before content is assigned; the cast throws
		// when it is not a ContentManaging File.
		controller.ViewerListController.SetInitialContentToScroll((Solutions.ContentManaging.Models.File)GridList.MainListSelectedFile);
        controller.ViewerListController.SetContentList(provider);

        controller.Unlock();

	}

	/// <summary>
	/// Maps a grid provider type to its viewer counterpart; PicturesMainList and any type not
	/// listed, such as GooglePhotosSideList or DlnaServer, fall back to PicturesViewerList.
	/// </summary>
	private static Solutions.ContentManaging.ProviderType ChooseProvider (Solutions.ContentManaging.ProviderType providerType)
	{
		switch (providerType) 
		{
        case Solutions.ContentManaging.ProviderType.FavoriteMainList:
            return Solutions.ContentManaging.ProviderType.FavoriteViewerList;

		case Solutions.ContentManaging.ProviderType.StoryContent:
			return Solutions.ContentManaging.ProviderType.StoryViewerList;

        case Solutions.ContentManaging.ProviderType.RecommendedMainList:
            return Solutions.ContentManaging.ProviderType.RecommendedViewerList;
        case Solutions.ContentManaging.ProviderType.AlbumMainList:
            return Solutions.ContentManaging.ProviderType.AlbumViewerList;

        case Solutions.ContentManaging.ProviderType.GooglePhotosMainList:
			return Solutions.ContentManaging.ProviderType.GooglePhotosViewerList;

		case Solutions.ContentManaging.ProviderType.RecommendedContentList:
			return Solutions.ContentManaging.ProviderType.RecommendedContentViewerList;
		case Solutions.ContentManaging.ProviderType.Usb:
			return Solutions.ContentManaging.ProviderType.UsbViewer;

        case Solutions.ContentManaging.ProviderType.Dlna:
            return Solutions.ContentManaging.ProviderType.DlnaViewer;

        case Solutions.ContentManaging.ProviderType.MockedAlbumList:
            return Solutions.ContentManaging.ProviderType.MockedAlbumViewerList;

		case Solutions.ContentManaging.ProviderType.PicturesMainList:
        default:
			return Solutions.ContentManaging.ProviderType.PicturesViewerList;

        }
	}
}
