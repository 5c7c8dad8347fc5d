/*
 * Decision that is true only while the input manager reports the click button down and the headset
 * is mounted.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ClickDownDecision")]
public class ClickDownDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return InputManager.ClickButtonDown && HMD.Mounted;
    }
}
