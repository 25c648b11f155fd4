/*
 * Drives a visitor's Animator; SetAnimator must run before any setter, since it stores the
 * Animator and hashes the parameter names the setters write to.
 */
using UnityEngine;
using UnityEngine.Events;

public class VisiterAnimatorController : MonoBehaviour
{
    [SerializeField] private int _idleAnimationsAmount = 5;
    
    public event UnityAction SpeedChanged;
    public float CurrentXZSpeed { get; private set; }

    private Animator _animator;
    private int _speedHash;
    private int _idleHash;

    public void SetAnimator(Animator animator)
    {
        _animator = animator;
        
        _speedHash = Animator.StringToHash("Speed");
        _idleHash = Animator.StringToHash("Idle");
    }

    public void SetSpeed(float speed)
    {
        _animator.SetFloat(_speedHash, speed);
    }

    public void SetSpeed(Vector3 velocity)
    {
        // Ignores vertical motion, so velocity (3, 5, 4) gives speed 5; SpeedChanged fires only
        // when this differs from CurrentXZSpeed.
        float speed = new Vector3(velocity.x, 0f, velocity.z).magnitude;
        SetSpeed(speed);
        if (speed == CurrentXZSpeed)
            return;
        CurrentXZSpeed = speed;
        SpeedChanged?.Invoke();
    }

    public void RandomizeIdle()
    {
        // The integer overload excludes its upper bound, so an amount of 5 yields an index from 0
        // to 4.
        int randomIndex = Random.Range(0, _idleAnimationsAmount);
        
        _animator.SetFloat(_idleHash, randomIndex);
    }
}
