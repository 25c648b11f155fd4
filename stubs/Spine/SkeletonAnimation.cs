// Stand-in for Esoteric Software's Spine runtime (Spine, Spine.Unity): a skeleton animation component holding its animation name and time scale.
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public float TimeScale = 1f;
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
            get => _animationName;
            set => _animationName = value;
        }
    }
}
