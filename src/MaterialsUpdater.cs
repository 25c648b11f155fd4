/*
 * Sets the renderer's material from the preset that matches the quality level saved in
 * PlayerPrefs, on each enable or when UpdateMaterials is called; debug builds keep the current
 * material.
 */
using System;
using UnityEngine;

public class MaterialsUpdater : MonoBehaviour
{
    [SerializeField] private Renderer _renderer;
    [SerializeField] private MaterialsPreset[] _presets;

    private void OnEnable() => UpdateMaterials();

    public void UpdateMaterials()
    {
        if (Debug.isDebugBuild)
        {
            return;
        }

        // A missing key reads as 0, so it maps to the enum value 0.
        MaterialsQuality materialsLevel =
            (MaterialsQuality) PlayerPrefs.GetInt(Constants.PrefsKeys.MaterialsQuality);

        Material material = null;

        foreach (var preset in _presets)
        {
            if (preset.Level == materialsLevel)
            {
                material = preset.Material;
                break;
            }
        }

        // With no matching preset the first one is used; an empty array throws here, and the
        // exception is logged with the object name and rethrown.
        if (material == null)
        {
            try
            {
                material = _presets[0].Material;
            }
            catch (Exception e)
            {
                Debug.LogError($"Materials preset exception for {gameObject.name} object!");
                Debug.LogError(e);
                throw;
            }
        }
        
        _renderer.material = material;
    }
}
