/*
 * Asks the platform service to start the cloud photo sign-in each time the state machine runs this
 * action; no controller field is read.
 */
using Platforms.Generic;
using Platforms;
using Solutions.CustomAnimator;
using Solutions.Platforms;
using Quabevia;
using UnityEngine;
using Solutions.GooglePhotosAPI.Model;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/AddNewAccountClickAction")]
public class AddNewAccountClickAction : Action
{
	public override void Act(StateController controller)
	{
		// The cast throws an InvalidCastException when the running controller is not a
		// GalleryStateController.
		GalleryStateController galleryStateController = (GalleryStateController)controller;

		StartGooglePhotosAuth(galleryStateController);
	}

	/// <summary>
	/// Starts the cloud photo sign-in flow on the platform.
	/// </summary>
	private static void StartGooglePhotosAuth(GalleryStateController controller)
	{
		Solutions.Platforms.PlatformService.GooglePhotosAuth();
	}
}
