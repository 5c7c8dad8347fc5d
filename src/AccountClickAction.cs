/*
 * Opens the account popup on its account screen, puts the back UI in its Back state and fills the
 * popup's account list from the Google Photos side-list provider.
 */
using Quabevia;
using UnityEngine;
using Platforms.Generic;
using Solutions.GooglePhotosAPI.Model;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/AccountClick")]
public class AccountClickAction : Action
{
	public override void Act(StateController controller)
	{
		GalleryStateController galleryStateController = (GalleryStateController)controller;
		AccountClick(galleryStateController);
	}

	private void AccountClick(GalleryStateController controller)
	{
		controller.AccountPopupController.Show();
		controller.AccountPopupController.SetAccountScreenActive(true);

			controller.BackUiController.SetState(BackUi.State.Back);

		// The cast assumes the factory returns this concrete type for GooglePhotosSideList; any
		// other type throws InvalidCastException.
		var provider = (GoogleAccountListProvider)ProviderFactory.Get(Solutions.ContentManaging.ProviderType.GooglePhotosSideList);

		controller.AccountListController.SetContentList(provider,new Vector2(1,4));					
	}
}
