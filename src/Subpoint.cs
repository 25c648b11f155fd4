using UnityEngine;

/// <summary>
/// Wraps one sampled position of a throw trajectory.
/// </summary>
public class Subpoint
{
    private Vector3 _position;

    public Subpoint(Vector3 position) => _position = position;

    public Vector3 Position => _position;
}
