/*
 * Decision that is true whenever the input manager reports the click button up, without checking
 * the headset mount.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ClickUpDecision")]
public class ClickUpDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return InputManager.ClickButtonUp;
    }
}
