/*
 * Sets the animator's "Egg" bool to switch between normal and egg movement animations.
 */
using UnityEngine;

public class PlayerMoveStateSwitcher : MonoBehaviour
{
    [SerializeField] private Animator _animator;

    private int _eggStateHash;
    
    public void CommonMovement()
    {
        _animator.SetBool("Egg", false);
    }

    public void EggMovement()
    {
        _animator.SetBool("Egg", true);
    }
}
