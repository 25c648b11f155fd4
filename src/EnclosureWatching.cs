using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Visitors watching the enclosure: each locks one free view point until it has watched.
/// </summary>
public partial class Enclosure
{
    private Dictionary<Visiter, StandPoint> _watchPoints = new Dictionary<Visiter, StandPoint>();

    public bool TryLockWaching(Visiter visiter)
    {
        StandPoint point = _viewPoints.GetFreePoint();

        if (point == null)
            return false;

        point.Take();
        _watchPoints[visiter] = point;
        return true;
    }

    public Vector3 GetWatchPoint(Visiter visiter) => _watchPoints[visiter].Point.position;

    /// <summary>
    /// True when the position is within 3 units of a locked view point, the distance a walk counts as arrived.
    /// </summary>
    public bool CheckPointReached(Vector3 position) =>
        _watchPoints.Values.Any(x => Vector3.Distance(x.Point.position, position) <= 3f);

    public void UnlockWaching(Visiter visiter)
    {
        _watchPoints[visiter].Free();
        _watchPoints.Remove(visiter);
    }
}
