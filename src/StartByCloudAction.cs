/*
 * Starts the app straight into the cloud tab. Without cloud data it just hides the splash and
 * marks permission as denied. Otherwise input is turned off, the deep-link robot is run on the
 * cloud tab, and when the splash is hidden the title, cursor, input and pointer are restored.
 */
using Solutions.GooglePhotosAPI;
using Solutions.InputManager.Scripts;
using Solutions.Platforms;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Splash/StartByCloud")]
public class StartByCloudAction : GooglePhotosTabClickAction
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        StartAppByCloud(galleryController);
    }

    private void StartAppByCloud(GalleryStateController controller)
    {
        // Empty or null cloud data ends here; Home.DenyPermision is set only after the splash
        // hides.
        if (string.IsNullOrEmpty(PlatformService.GetCloudData))
        {
            HideSplash(controller, () =>
            {
                Home.DenyPermision = true;
            });
            
            return;
        }

        // Input stays off until the splash-hide callback below turns it back on.
        Cloud.StartAppByCloud = true;
        InputManager.IsActive = false;

        // Runs when an account is added: clearing HasCloudData stops the cloud start decision from
        // matching again before the inherited StartController is called.
        AccountManager.NewAccountAdded = value =>
        {
            PlatformService.HasCloudData = false;

            // Once the user clicks on Allow, then open the Google Photos flow
            StartController(controller);
        };

        // Cloud tab with no file or content, seek time 0 and no video playback.
        controller.DeepLinkRobot.Setup(VRGallery.Tab.Cloud, null, null, 0, false);
        controller.DeepLinkRobot.Run();

        HideSplash(controller, () =>
        {
            controller.ScreenTitleController.SetTitle(I18N.Get("menu_cloud"), HomeMenu.Cloud);

            CursorController.SetState(CursorController.State.Idle);
            
            Solutions.InputManager.Scripts.InputManager.IsActive = true;
            Solutions.VRBasics.Scripts.SmoothPointer.PointerEnabled = true;
        });
    }

    private static void HideSplash(GalleryStateController controller, UnityAction callback)
    {
        // With no splash controller the callback is not invoked, so the title, cursor and input
        // changes are skipped.
        if (controller.SplashController != null)
        {
            controller.SplashController.Hide(callback);
        }
    }
}
