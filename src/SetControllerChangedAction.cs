/*
 * Turns controller-change tracking on or off. When enabled, the input manager's handler sets the
 * flag that ControllerChangedDecision consumes; when disabled, the handler is removed.
 */
using System;
using Solutions.InputManager.Scripts;
using Solutions.SAnalytics;
using UnityEngine;
using UnityEngine.Serialization;
using InputManager = Solutions.InputManager.Scripts.InputManager;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Actions/Input/SetControllerChanged")]
public class SetControllerChangedAction : Quabevia.Action
{
    /// <summary>
    /// Keeps values saved under the old field name "activate".
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("activate")] [UnityEngine.SerializeField]
    private bool _activate;

    public override void Act(StateController controller)
    {
        if (_activate)
        {
            // Assignment replaces any handler already set rather than adding to it.
            InputManager.OnControllerChanged = delegate { InputEvents.HasControllerChanged = true; };
        }
        else
        {
            InputManager.OnControllerChanged = null;
        }
    }
}
