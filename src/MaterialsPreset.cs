/*
 * Pairs each of three quality levels with a material entry.
 */
using System;
using UnityEngine;

public enum MaterialsQuality
{
    Low,
    Medium,
    High
}

[Serializable]
public class MaterialsPreset
{
    public MaterialsQuality Level;
    public Material Material;
}
