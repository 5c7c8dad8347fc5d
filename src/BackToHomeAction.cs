/*
 * Leaves the grid for the home screen in two steps. HideGrid locks the controller, clears the home
 * menu and sub-action context and hides the grid panels. ShowHome is the callback of the back UI's
 * Hide, so the app-name title, the home screen and the unlock come only after that hide has
 * finished.
 */
using Quabevia;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using Models.Content.File;
using Models.Content.File.TexturedFile.Media.Image;

[CreateAssetMenu(menuName = "PluggableAI/Actions/BackToHome")]
public class BackToHomeAction : Action
{
	public override void Act(StateController controller)
	{
		GalleryStateController galleryStateController = (GalleryStateController)controller;
		HideGrid(galleryStateController, () => ShowHome(galleryStateController));
	}

	private static void HideGrid(GalleryStateController controller, UnityAction callback = null)
	{
		controller.Lock();

		Home.SelectedMenu = HomeMenu.None;
		controller.GridSubActionController.SetContext(GridSubActionController.Context.None);

		// Cleared so a recreate hook set for the grid, such as the loading hook from
		// ExternalSideListClickAction's media-server grid, does not outlive it.
		controller.MainListController.OnRecreate = null;
		controller.BackUiController.Hide(callback);
		controller.LoadingController.Hide(null);
		controller.SideListController.Hide();
		controller.MainListController.HideAll();
	}

	private static void ShowHome(GalleryStateController controller)
	{
		controller.ScreenTitleController.SetTitle(I18N.Get(@"app_name"), HomeMenu.None);
		controller.HomeController.Show();
		controller.Unlock();
	}
}
