/*
 * Action that copies its editor-set flag into the click-out detector, so separate assets enable or
 * disable detection.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/SetClickOutDetectionActive")]
public class SetClickOutDetectionActiveAction : Quabevia.Action
{
    [SerializeField] private bool _active;
    
    public override void Act(StateController controller)
    {
        ClickOutDetector.Detect = _active;
    }
}
