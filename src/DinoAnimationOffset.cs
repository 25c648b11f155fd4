/*
 * Restarts the current animation at a random point so identical dinos do not animate in sync.
 */
using UnityEngine;

public class DinoAnimationOffset : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    private void OnEnable()
    {
        Init();
    }

    [ContextMenu("Init")]
    public void Init()
    {
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);

        // Layer 0 only. The normalized time from Random.value lies between 0 and 1 and starts the
        // same state at a random phase.
        _animator.Play(stateInfo.shortNameHash, 0, Random.value);
    }
}
