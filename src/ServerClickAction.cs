/*
 * Opens the media server selected in the main list. It sets the Reload context, shows loading,
 * builds the breadcrumb, and fills the main grid from a DLNA provider for that server. The server
 * is also stored as the first grid selection.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/ServerClick")]
public class ServerClickAction : Quabevia.Action
{
	public override void Act(StateController controller) {
        OpenServer((GalleryStateController)controller);
	}

	private void OpenServer(GalleryStateController controller) {
		controller.GridSubActionController.SetContext(GridSubActionController.Context.Reload);
		controller.LoadingController.Show();

		controller.MainListController.SetupBreadcrumb(GridList.MainListSelectedFile, BreadcrumbType.MediaServer);

		var contentProvider = ProviderFactory.Get(ProviderType.Dlna, GridList.MainListSelectedFile);
        
		controller.MainListController.SetContentList(contentProvider, new Vector2(4, 3));

		GridList.FirstGridSelectedFile = GridList.MainListSelectedFile;
	}
}
