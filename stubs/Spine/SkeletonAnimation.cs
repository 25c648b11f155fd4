// Stand-in for Esoteric Software's Spine runtime (Spine, Spine.Unity): a skeleton animation component holding its animation name and time scale.
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string AnimationName;
    }

    public class AnimationState
    {
        public float TimeScale = 1f;
        public TrackEntry Current;

        public TrackEntry SetAnimation(int trackIndex, string animationName) =>
            Current = new TrackEntry { AnimationName = animationName };
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [SerializeField] string _animationName;
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();

        public string AnimationName
        {
            get => AnimationState.Current?.AnimationName ?? _animationName;
            set { _animationName = value; AnimationState.SetAnimation(0, value); }
        }
    }
}
