/*
 * Moves an item from where it is to a point given in a parent's local space, then attaches it to
 * that parent. One Throw overload samples a ballistic arc and walks it at the throw speed. The
 * other lets DOTween perform a single jump over a set duration. Both end in Pulling, which chases
 * the target point each frame until within 0.01 units, then reparents the item, snaps its local
 * position, clears IsThrowing and raises Picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DroppableItem : MonoBehaviour
{
    public Action Picked;

    private Transform _currentParent;
    private Vector3 _currentLocalPosition;

    private float _throwAngle;
    private float _throwVelocity;
    private float _throwVelocityMult;

    private float _trajectoryTimeStep = 0.1f;
    private float _pullingSpeed;
    private float _throwDuration;

    private List<Subpoint> _trajectory;

    public bool IsThrowing { get; private set; }

    public void Init(ItemType itemType)
    {
    }

    public void Throw(Vector3 localPosition, Transform parent, float throwAngle, float throwSpeed, float pullingSpeed)
    {
        (_currentLocalPosition, _currentParent, _throwAngle, _throwVelocity, _pullingSpeed) = (localPosition, parent, throwAngle, throwSpeed, pullingSpeed);
        // The fields must be assigned first, because the trajectory is computed from them before
        // the coroutine starts walking its points.
        CalculateThrowTrajectory();
        StartCoroutine(Throwing());
    }

    public void Throw(Vector3 localPosition, Transform parent, float throwDuration, float pullingSpeed)
    {
        (_currentLocalPosition, _currentParent, _throwDuration, _pullingSpeed) = (localPosition, parent, throwDuration, pullingSpeed);
        StartCoroutine(ThrowingDOTween());
    }

    private IEnumerator ThrowingDOTween()
    {
        IsThrowing = true;
        Vector3 target = GetGlobalCurrentPosition();
        // Jump height is half the straight-line distance, so a target 4 units away gives a 2-unit
        // arc.
        yield return transform.DOJump(target, Vector3.Distance(transform.position, target) / 2f, 1, _throwDuration).WaitForCompletion();
        yield return Pulling();
    }

    private void CalculateThrowTrajectory()
    {
        Vector3 start = transform.position;
        Vector3 flat = GetGlobalCurrentPosition() - start;
        // Zeroing y keeps the direction and gap horizontal; if the target is straight above or
        // below, the gap is 0 and the first sample ends the loop.
        flat.y = 0;
        float angle = _throwAngle * Mathf.Deg2Rad;
        _trajectory = new List<Subpoint>();

        // Samples projectile motion every 0.1 s with gravity 9.81, capping forward distance at the
        // horizontal gap; heights are relative to the start, and the vertical gap to the target is
        // left for Pulling. Example: speed 10 at 45° with a 2-unit gap gives points 0.71, 1.41 and
        // 2 units forward (the last capped from 2.12) at heights 0.66, 1.22 and 1.68.
        for (float time = _trajectoryTimeStep; ; time += _trajectoryTimeStep)
        {
            float distance = _throwVelocity * Mathf.Cos(angle) * time;
            float height = _throwVelocity * Mathf.Sin(angle) * time - 9.81f * time * time / 2f;
            _trajectory.Add(new Subpoint(start + flat.normalized * Mathf.Min(distance, flat.magnitude) + Vector3.up * height));

            if (distance >= flat.magnitude)
                break;
        }
    }

    private IEnumerator Throwing()
    {
        IsThrowing = true;

        foreach (Subpoint subpoint in _trajectory)
        {
            // MoveTowards lands exactly on the point once it is within one step, so this equality
            // check ends; the item advances _throwVelocity units per second.
            while (transform.position != subpoint.Position)
            {
                transform.position = Vector3.MoveTowards(transform.position, subpoint.Position, _throwVelocity * Time.deltaTime);
                yield return null;
            }
        }

        yield return Pulling();
    }

    private float GetDistancePercentage(Vector3 startPosition, Vector3 finalPosition)
    {
        return 0;
    }

    private float GetDistance(List<Subpoint> subpoints)
    {
        return 0;
    }

    private float GetDistance(List<Subpoint> subpoints, int currentIndex)
    {
        return 0;
    }

    private IEnumerator Pulling()
    {
        // The target is recomputed every frame, so the item keeps chasing a parent that moves.
        while (IsInRange(Vector3.Distance(transform.position, GetGlobalCurrentPosition()), 0f, 0.01f) == false)
        {
            transform.position = Vector3.MoveTowards(transform.position, GetGlobalCurrentPosition(), _pullingSpeed * Time.deltaTime);
            yield return null;
        }

        // The final snap makes the local position exact, removing the up to 0.01 units that the
        // loop's tolerance leaves.
        transform.SetParent(_currentParent);
        transform.localPosition = _currentLocalPosition;
        IsThrowing = false;
        Picked?.Invoke();
    }

    private Vector3 GetGlobalCurrentPosition()
    {
        return _currentParent.TransformPoint(_currentLocalPosition);
    }

    internal static float GetRatio(float value, float calculated)
    {
        return 1f;
    }

    internal static bool IsInRange(float comparedValue, float rangeValue, float range)
    {
        // True when the values differ by at most range, inclusive; for example IsInRange(0.008f,
        // 0f, 0.01f) is true.
        return Mathf.Abs(comparedValue - rangeValue) <= range;
    }
}
