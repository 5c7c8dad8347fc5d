/*
 * Decision that mirrors the shared seeking flag set by the pointer detector.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Seek/SeekingVideo/Seeking")]
public class SeekingDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return Seek.IsSeeking;
    }
}
