using Quabevia;
using UnityEngine;

[CreateAssetMenu (menuName ="PluggableAI/Actions/ShowDialog", fileName ="New DialogAction")]
public class ShowDialogAction : Action
{
	[SerializeField]
	string headerTitleKey;

	[SerializeField]
	string descriptionKey;

	[SerializeField]
	string[] buttonKeys;

	/// <summary>
	/// Dialog text comes from localization keys set on the asset.
	/// </summary>
	public override void Act(StateController controller)
	{
		GalleryStateController myController = (GalleryStateController)controller;

		ShowDialog(myController);
		SetBackgroundSemiTransparency(myController);
	}

	void ShowDialog(GalleryStateController controller)
	{
		controller.DialogController.Show(headerTitleKey, descriptionKey, buttonKeys);
	}

	/// <summary>
	/// Hides the account popup behind the dialog.
	/// </summary>
	void SetBackgroundSemiTransparency (GalleryStateController controller) {
        controller.AccountPopupController.Hide();
	}
}
