/*
 * An action asset under the zoom menu path whose Act takes no steps.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Zoom/Zoom")]
public class ZoomAction : Action
{
    public override void Act(StateController controller)
    {
    }
}
