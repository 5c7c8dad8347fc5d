/*
 * Reports the viewer intro timeout once by returning Viewer.ViewerIntroTimeOut and setting it back
 * to false.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ViewerIntroTimeOut")]
public class ViewerIntroTimeOutDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool viewerIntroTimeOut = Viewer.ViewerIntroTimeOut;
        Viewer.ViewerIntroTimeOut = false;

        return viewerIntroTimeOut;
    }
}
