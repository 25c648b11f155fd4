using UnityEngine;

/// <summary>
/// Wraps a position that is only read here.
/// </summary>
public class Subpoint
{
    private Vector3 _position;

    public Vector3 Position => _position;
}
