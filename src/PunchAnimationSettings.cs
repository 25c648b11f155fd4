/*
 * Serializable punch settings, defaulting to 0.2 on each axis over 0.3 s.
 */
using System;
using UnityEngine;

[Serializable]
public class PunchAnimationSettings
{
    public Vector3 Punch = Vector3.one * 0.2f;
    public float Duration = 0.3f;
    public int Vibrato = 10;
    public float Elasticity = 1f;
    public float Strength = 1f;
}
