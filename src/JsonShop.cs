/*
 * Serializable wrapper around an array of JsonShopUpgrade entries, giving JsonUtility a top-level
 * object to save.
 */
using UnityEngine;

[System.Serializable]
public struct JsonShop
{
    [SerializeField] private JsonShopUpgrade[] _jsonShopUpgrades;

    public JsonShop(JsonShopUpgrade[] jsonShopUpgrades)
        => _jsonShopUpgrades = jsonShopUpgrades;

    public JsonShopUpgrade[] JsonShopUpgrades => _jsonShopUpgrades;
}
