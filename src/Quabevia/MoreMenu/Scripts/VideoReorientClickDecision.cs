/*
 * Reports a reorient-button click once by reading and then clearing the MoreMenu flag.
 */
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

namespace Quabevia.MoreMenu.Scripts
{
	[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/VideoReorientClick")]
	public class VideoReorientClickDecision : Decision
	{
	    public override bool Decide(StateController controller)
	    {
	        // global:: is needed because inside Quabevia.MoreMenu the name MoreMenu resolves to
	        // that namespace instead of the class.
	        var clicked = global::MoreMenu.ReorientButtonClicked;
	        global::MoreMenu.ReorientButtonClicked = false;

	        return clicked;
	    }
	}
}
