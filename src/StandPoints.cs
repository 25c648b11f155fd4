/*
 * Builds one stand point per direct child of _pointsParent on Awake, in child order, and hands out
 * the first free one.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class StandPoints : MonoBehaviour
{
    [SerializeField] private Transform _pointsParent;

    private List<StandPoint> _points;
    private StandPoint[] _freePoints;

    private void Awake() => UpdatePoints();

    private void UpdatePoints()
    {
        _points = new List<StandPoint>();

        for (var i = 0; i < _pointsParent.childCount; i++)
            _points.Add(new StandPoint(_pointsParent.GetChild(i)));
    }

    public StandPoint GetFreePoint()
    {
        // Filters afresh on each call and does not mark the point taken, so the caller has to call
        // Take; with none free, null is returned.
        _freePoints = _points.Where(x => x.IsFree).ToArray();

        if (_freePoints.Length == 0) 
            Debug.Log("All free points are taken");

        return _freePoints.FirstOrDefault();
    }

    public StandPoint GetPoint(int index) => 
        _points[index];
}
