/*
 * Leaves the viewer for the home screen on a handheld home press. The handheld menu is hidden with
 * ShowHome as its callback. The video player, reticle, subtitles and video list are then torn down
 * without waiting for that callback. Player state is reset so no file counts as current, playing
 * or completed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/HomeByHandlHeld")]
public class HomeByHandHeldAction : Quabevia.Action
{
	public override void Act (StateController controller)
    {
        GalleryStateController contr  = (GalleryStateController)controller;
        // HideVideoPlayer is not part of the callback; it runs as soon as HideHandHeld returns.
        HideHandHeld(contr, () => ShowHome(contr));
        HideVideoPlayer(contr);
    }

    private static void ShowHome (GalleryStateController controller)
    {
        controller.ScreenTitleController.Show(false, null);
        // HideHandHeld sets Home.SelectedMenu to None before passing this callback on, so unless
        // something changes it meanwhile, the title is paired with HomeMenu.None.
        controller.ScreenTitleController.SetTitle(I18N.Get("app_name"), Home.SelectedMenu);
        controller.HomeController.Show();
    }

    private static void HideHandHeld(GalleryStateController controller, UnityEngine.Events.UnityAction callback) {
        Home.SelectedMenu = HomeMenu.None;
        Solutions.VRBasics.Scripts.SmoothPointer.PointerEnabled = true;
        controller.GridSubActionController.SetContext(GridSubActionController.Context.None);
        controller.HandheldMenuController.Hide(callback);
        controller.BackUiController.Hide();
        controller.MainListController.HideAll();
        Player.IsPlaying = false;
    }

	private static void HideVideoPlayer (GalleryStateController controller) {
        controller.VideoMediaPlayer.Release();
		controller.VideoMediaPlayer.gameObject.SetActive(false);
        controller.ReticleMediaPlayer.Release();
		controller.VideoReticleController.SetReticleViewEnabled(false);
        controller.VideoReticleController.SetPrepared(false);
        controller.ViewerController.SetSubtitleImageTexture(null);
        controller.ViewerController.SetSubtitleImageActive(false);
        controller.SubtitleController.gameObject.SetActive(false);
        controller.SubtitleController.ReleaseSubtitleTexture();
        controller.SubtitleController.SetSubtitleShowDelegate(null);
        controller.VideoListController.DestroyList();
        Player.CurrentFile = null;
        Player.IsPlaying = false;
        Player.Completed = false;
	}
}
