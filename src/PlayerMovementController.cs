/*
 * Moves a rigidbody from 2D input. UpdateMovementDirection turns the input into a flat direction
 * and starts or stops movement. FixedUpdate sets the velocity along the body's facing and rotates
 * the body toward the input. The animator's Velocity parameter follows the movement speed through
 * the speed ratio.
 */
using System;
using UnityEngine;

public class PlayerMovementController : MonoBehaviour
{
    /// <summary>
    /// Raised on each switch from stopped to moving, including direct calls to StartMoving.
    /// </summary>
    public Action StartMovingAction;

    private const string ANIMATOR_VELOCITY_NAME = "Velocity";

    [SerializeField] private Transform _body;
    [Space, SerializeField] private Rigidbody _rigidbody;
    [SerializeField] private Animator _animator;
    [SerializeField] private MoveAndAnimSpeedRatio _speedRatio;
    [Space, SerializeField, Range(0, 1)] private float _startMovementThreshold;
    [SerializeField, Range(0, 1)] private float _maxSpeedThreshold;
    [SerializeField] private float _movementSpeed;
    [SerializeField] private float _rotationSpeed;

    private Vector3 _inputDirection;
    private float _inputDepthRange;
    private float _currentInputDepth;
    private bool _toMove;

    public Vector3 BodyDirection { get { return _body.rotation * Vector3.forward; } }
    public bool IsMoving { get { return _toMove; } }

    public void InitSpeed(float speed)
    {
        _movementSpeed = speed;
    }

    public void UpdateMovementDirection(Vector2 direction)
    {
        _inputDirection = new Vector3(direction.x, 0, direction.y);
        _currentInputDepth = _inputDirection.magnitude;

        // Starting needs an input magnitude above the start threshold, but stopping needs exactly
        // zero, so weak nonzero input keeps an active move going.
        if (_toMove == false && _startMovementThreshold < _currentInputDepth)
        {
            StartMoving();
        }
        else if (_toMove == true && _currentInputDepth == 0)
        {
            StopMoving();
        }
    }

    public void StartMoving()
    {
        _toMove = true;
        StartMovingAction?.Invoke();
    }

    public void StopMoving()
    {
        _toMove = false;
        _currentInputDepth = 0;
    }

    private void OnValidate()
    {
        _speedRatio.ValidateRatio(_movementSpeed, _rotationSpeed);
    }

    private void Start()
    {
        _inputDepthRange = _maxSpeedThreshold - _startMovementThreshold;
    }

    private void OnDestroy()
    {
    }

    private void FixedUpdate()
    {
        if (_toMove)
        {
            _animator.SetFloat(ANIMATOR_VELOCITY_NAME, _speedRatio.GetAnimationSpeed(_movementSpeed));

            Vector3 targetDirection = _inputDirection.normalized;
            Quaternion targetRotation = Quaternion.LookRotation(targetDirection);

            // The velocity follows the body's current forward, not the input, so the player curves
            // toward the target while the rotation catches up.
            Vector3 velocity = _body.forward * (_movementSpeed * Time.fixedDeltaTime);

            _rigidbody.velocity = velocity;

            // The Slerp fraction is scaled by the fixed delta time, so each physics step closes
            // part of the remaining angle toward the input direction.
            _body.rotation = Quaternion.Slerp(
                _body.rotation,
                targetRotation,
                _speedRatio.RotationSpeedRatio * _rotationSpeed * Time.fixedDeltaTime
            );
        }
        else
        {
            _animator.SetFloat(ANIMATOR_VELOCITY_NAME, 0);
            // Velocity is set to zero on every idle step, so the body does not keep sliding after
            // input ends.
            _rigidbody.velocity = Vector3.zero;
        }
    }
}
