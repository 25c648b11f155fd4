using UnityEngine;

/// <summary>
/// The scene's set of upgradable values, bound for injection by UpgradableValuesInstaller.
/// </summary>
public class UpgradableValues : ScriptableObject
{
}
