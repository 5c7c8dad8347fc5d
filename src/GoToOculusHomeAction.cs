/*
 * Exits the application through the platform service's Quit call whenever a state runs this
 * action.
 */
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/Home/GoToOculusHome")]
public class GoToOculusHomeAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        Solutions.Platforms.PlatformService.Quit();
    }
}
