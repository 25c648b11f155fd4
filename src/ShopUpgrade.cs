/*
 * Holds one upgrade's price and value table and its current level, which indexes every per-level
 * property; levels run from 0 to UpgradesAmount - 1.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ShopUpgrade : ICostable
{
    public UnityEvent Upgraded;

    public UnityAction<ShopUpgrade> OnUpgradeRequest;

    [SerializeField] private Sprite _icon;
    [SerializeField] private string _description;

    [SerializeField] private ShopUpgradeInfo[] _upgradeInfos;
    [SerializeField] private Upgradable _upgradable;
    [SerializeField] private int _border;

    public int Price => _upgradeInfos[UpgradeTimes].Price;
    public Sprite Icon => _icon;
    public int UpgradeTimes { get; private set; } = 0;
    public int UpgradesAmount => _upgradeInfos.Length;
    public string Description => _description;
    public int Border => _border;
    /// <summary>
    /// With four infos, level 3 is the last, so Upgrade stops there, and FakeNext and CurrentNext
    /// then clamp to the top entry.
    /// </summary>
    public bool IsCompletelyUpgraded => UpgradeTimes == _upgradeInfos.Length - 1;
    public float CurrentValue => _upgradeInfos[UpgradeTimes].ActualValue;
    public float FakeCurrent => _upgradeInfos[UpgradeTimes].FakeValue;
    public float FakeNext => _upgradeInfos[IsCompletelyUpgraded == false ? UpgradeTimes + 1 : UpgradeTimes].FakeValue;
    public float CurrentNext => _upgradeInfos[IsCompletelyUpgraded == false ? UpgradeTimes + 1 : UpgradeTimes].ActualValue;

    public void Upgrade()
    {
        if (IsCompletelyUpgraded)
            return;

        UpgradeTimes++;
        Upgraded?.Invoke();
    }

    public JsonShopUpgrade GetSaveData() =>
        new JsonShopUpgrade(_upgradable.Key, UpgradeTimes);

    public void LoadData(JsonShopUpgrade jsonShopUpgrade) =>
        UpgradeTimes = jsonShopUpgrade.UpgradeTimes;

    public void OnPurchased() =>
        Upgrade();

    /// <summary>
    /// A failed purchase hands the upgrade back through OnUpgradeRequest.
    /// </summary>
    public void OnPurchaseFailed() =>
        OnUpgradeRequest?.Invoke(this);
}
