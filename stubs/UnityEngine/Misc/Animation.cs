// Stand-in for the Unity engine's animation (UnityEngine.AnimationModule): Animator, AnimatorClipInfo,
// AnimationClip and RuntimeAnimatorController.
//
// No animation is evaluated. An Animator reports its controller's clip for the current state: the host
// (or the scene) gives it a RuntimeAnimatorController holding AnimationClips with their lengths.
using System;

namespace UnityEngine
{
    /// <summary>An animation clip: a name and a length in seconds.</summary>
    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }

        /// <summary>Length in seconds (host-settable; Unity computes it from the curves).</summary>
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public bool isLooping { get; set; }
    }

    /// <summary>The state machine asset an Animator runs; here only its clips.</summary>
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { }

        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>A clip playing in an animator layer, with its blend weight.</summary>
    public struct AnimatorClipInfo
    {
        private readonly AnimationClip _clip;
        private readonly float _weight;

        internal AnimatorClipInfo(AnimationClip clip, float weight) { _clip = clip; _weight = weight; }

        public AnimationClip clip { get { return _clip; } }
        public float weight { get { return _weight; } }
    }

    /// <summary>Runs an animator controller on a GameObject.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        /// <summary>Index into the controller's clips of the state each layer is in (host-settable).</summary>
        public int currentClipIndex { get; set; }

        public int layerCount { get { return 1; } }

        /// <summary>The clip the layer is playing (one entry, weight 1), or none without a controller/clips.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (layerIndex < 0 || layerIndex >= layerCount)
                throw new ArgumentOutOfRangeException(nameof(layerIndex), "Invalid layer index " + layerIndex);
            var ctrl = runtimeAnimatorController;
            if (ReferenceEquals(ctrl, null) || ctrl == null || ctrl.animationClips == null || ctrl.animationClips.Length == 0)
                return new AnimatorClipInfo[0];
            int i = Math.Clamp(currentClipIndex, 0, ctrl.animationClips.Length - 1);
            return new[] { new AnimatorClipInfo(ctrl.animationClips[i], 1f) };
        }
    }
}
