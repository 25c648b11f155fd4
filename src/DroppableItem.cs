using System;
using System.Collections;
using System.Collections.Generic;
using TranslatorProject;
using UnityEngine;

public class DroppableItem : MonoBehaviour
{
    /// <summary>
    /// This is a public delegate field rather than an event, so any holder can invoke or replace
    /// the subscriber list.
    /// </summary>
    public Action Picked;

    private Transform _currentParent;
    private Vector3 _currentLocalPosition;

    private float _throwAngle;
    private float _throwVelocity;
    private float _throwVelocityMult;

    /// <summary>
    /// Sampling interval for trajectory points, 0.1 by default. A smaller step yields more Subpoint
    /// entries per throw.
    /// </summary>
    private float _trajectoryTimeStep = 0.1f;
    private float _pullingSpeed;
    private float _throwDuration;

    private List<Subpoint> _trajectory;

    /// <summary>
    /// Only this class changes the flag. Outside code can read it to tell whether a throw is in
    /// progress.
    /// </summary>
    public bool IsThrowing { get; private set; }

    /// <summary>
    /// This overload describes the arc by launch angle and speed.
    /// </summary>
    public void Throw(Vector3 localPosition, Transform parent, float throwAngle, float throwSpeed, float pullingSpeed)
    {
    }

    /// <summary>
    /// This overload fixes the flight time instead of the launch speed.
    /// </summary>
    public void Throw(Vector3 localPosition, Transform parent, float throwDuration, float pullingSpeed)
    {
    }

    private IEnumerator ThrowingDOTween()
    {
        yield break;
    }

    private void CalculateThrowTrajectory()
    {
        
    }

    private IEnumerator Throwing()
    {
        yield break;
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
        yield break;
    }

    private Vector3 GetGlobalCurrentPosition()
    {
        return Vector3.zero;
    }

    internal static float GetRatio(float value, float calculated)
    {
        return 1f;
    }

    internal static bool IsInRange(float comparedValue, float rangeValue, float range)
    {
        return false;
    }
}
