/*
 * Wraps a transform with a free-or-taken flag that starts free and that callers flip with Take and
 * Free.
 */
using UnityEngine;

public class StandPoint
{
    private Transform _point;
    private bool _isFree;

    public StandPoint(Transform point)
    {
        _point = point;
        _isFree = true;
    }

    public bool IsFree => _isFree;
    public Transform Point => _point;

    public void Free() => _isFree = true;
    public void Take() => _isFree = false;
}
