/*
 * Applies the current brightness value to the menu icon and the skybox. It then stores the value
 * under the "Brightness" preference key, and Save writes it out at once rather than when the
 * application quits.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/BrightnessChange")]
public class BrightnessChangeAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;
        ChangeBrightness(stateController);
    }

    private static void ChangeBrightness(GalleryStateController controller)
    {
        float brightnessValue = Brightness.BrightnessValue;
        controller.MenuController.UpdateBrightnessIcon(brightnessValue);
        controller.SkyboxController.ChangeValue(brightnessValue);
        PlayerPrefs.SetFloat("Brightness", brightnessValue);
        PlayerPrefs.Save();
    }
}
