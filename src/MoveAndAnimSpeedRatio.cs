using UnityEngine;

public class MoveAndAnimSpeedRatio : MonoBehaviour
{
    [SerializeField] private float _movementSpeedRatio;
    private float _defaultMoveAnimSpeed;

    /// <summary>
    /// Example: speed 6 with ratio 3 gives animation speed 2. A ratio of 0 yields infinity or NaN.
    /// </summary>
    public float GetAnimationSpeed(float currentMovementSpeed) 
    {
        return currentMovementSpeed / _movementSpeedRatio;
    }
}
