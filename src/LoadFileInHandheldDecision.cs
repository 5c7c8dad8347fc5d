/*
 * True when the viewer's current file changed while no player file is set. The update flag is
 * cleared on every call.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/LoadFileInHandheld")]
public class LoadFileInHandheldDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var value = Viewer.CurrentFileUpdated && Player.CurrentFile == null;
        Viewer.CurrentFileUpdated = false;
        return value;
    }
}
