/*
 * Serializable record of one upgrade key and its upgrade count, read-only to callers after
 * construction.
 */
using UnityEngine;

[System.Serializable]
public struct JsonShopUpgrade
{
    [SerializeField] private string _key;
    [SerializeField] private int _upgradeTimes;

    public JsonShopUpgrade(string key, int upgradeTimes)
        => (_key, _upgradeTimes) = (key, upgradeTimes);

    public string Key => _key;
    public int UpgradeTimes => _upgradeTimes;
}
