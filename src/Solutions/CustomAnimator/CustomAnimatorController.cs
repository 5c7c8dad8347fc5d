/*
 * Asset mapping trigger names to animations; CustomAnimator scans Animations in order and plays
 * every entry whose Trigger matches.
 */
using UnityEngine;

namespace Solutions.CustomAnimator
{
    [System.Serializable]
    public class TriggeredAnimation
    {
        public string Trigger = null;
        public CustomAnimation Animation = null;
    }

    [CreateAssetMenu(menuName = "CustomAnimations/AnimatorController")]
    public class CustomAnimatorController : ScriptableObject
    {
        public TriggeredAnimation[] Animations;
    }
}
