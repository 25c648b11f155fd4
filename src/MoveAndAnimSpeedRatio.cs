using UnityEngine;

public class MoveAndAnimSpeedRatio : MonoBehaviour
{
    [SerializeField] private float _movementSpeedRatio;
    [SerializeField] private float _rotationSpeedRatio = 1f;
    private float _defaultMoveAnimSpeed;

    public float RotationSpeedRatio => _rotationSpeedRatio;

    /// <summary>
    /// Example: speed 6 with ratio 3 gives animation speed 2. A ratio of 0 yields infinity or NaN.
    /// </summary>
    public float GetAnimationSpeed(float currentMovementSpeed) 
    {
        return currentMovementSpeed / _movementSpeedRatio;
    }

    /// <summary>
    /// Editor check: a zero ratio is replaced, the movement one by the speed itself so the animation
    /// plays at speed 1.
    /// </summary>
    public void ValidateRatio(float movementSpeed, float rotationSpeed)
    {
        if (_movementSpeedRatio == 0f)
            _movementSpeedRatio = movementSpeed;

        if (_rotationSpeedRatio == 0f)
            _rotationSpeedRatio = 1f;
    }
}
