/*
 * A visitor upgrades shop in which the first item gates the rest: item i, counting from 1, unlocks
 * once item 0 has been upgraded i × 25 times. Levels are loaded and saved under one save key.
 * Presenters are built for the leading run of active items. Each purchase charges the wallet,
 * upgrades, reinitializes item values, redraws and saves.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Lofelt.NiceVibrations;
using UnityEngine;

public class ShopVisiters : Shop
{
    private const string SAVE_PATH = "Shop Visiters";

    [SerializeField] private ShopUpgradeItem[] _items;
    [SerializeField] private GameObject _tabCanBuyPoint;

    [SerializeField] private ShopUpgradePresenter _shopUpgradePresenterPrefab;
    private List<ShopUpgradePresenter> _presenters = new List<ShopUpgradePresenter>();

    /// <summary>
    /// Needs at least one active item.
    /// </summary>
    public override bool CanBeOpened => _items.Any(x => x.IsActive == true);

    protected override void UpdateCanBuyVisual()
    {
        base.UpdateCanBuyVisual();
        _tabCanBuyPoint.SetActive(CanBuySomething());
    }

    public override bool CanBuySomething()
    {
        // Only the first item is checked, so the tab dot reflects item 0 alone.
        bool canBuy = _items[0].CanBuy;
        return canBuy;
    }

    public override void CreateUpgradePresenters()
    {
        LoadItemLevels(_items, SAVE_PATH);

        UpdateUpgradableValues();

        for (int i = 0; i < _items.Length; i++)
        {
            // Stops at the first inactive item, so neither it nor any later item gets a presenter.
            // With items 0 and 1 active and item 2 locked, two presenters are built.
            if (_items[i].IsActive == false)
                return;

            ShopUpgradePresenter newUpgradePresenter =
                Instantiate(_shopUpgradePresenterPrefab, presentersParent);

            newUpgradePresenter.Init(_items[i]);
            newUpgradePresenter.Print();
            newUpgradePresenter.onBuyRequest += Buy;

            _presenters.Add(newUpgradePresenter);
        }

        Save();
    }

    protected override void OnBalanceChanged()
    {
        base.OnBalanceChanged();
        PrintPresenters();
    }

    private void OnEnable()
    {
        _items[0].ShopUpgrade.Upgraded.AddListener(OnUpgaraded);
        // Runs once on enable, so the gates match item 0's upgrade count before the presenters
        // redraw.
        OnUpgaraded();

        for (int i = 0; i < _presenters.Count; i++)
        {
            _presenters[i].Print();
        }
    }

    private void OnDisable()
    {
        _items[0].ShopUpgrade.Upgraded.RemoveListener(OnUpgaraded);
    }

    private void Buy(ShopUpgrade shopUpgrade)
    {
        // The wallet is charged before the upgrade raises the level.
        wallet.Purchase(shopUpgrade);
        shopUpgrade.Upgrade();
        UpdateUpgradableValues();
        PrintPresenters();
        Save();
    }

    private void OnUpgaraded()
    {
        if (_items[0].IsActive == false)
            return;

        for (int i = 1; i < _items.Length; i++)
        {
            // For example, item 2 shows 50 as its condition and becomes active once item 0's
            // UpgradeTimes reaches 50.
            _items[i].ConditionValue = i * 25;
            _items[i].IsActive = _items[0].ShopUpgrade.UpgradeTimes >= (i * 25);
        }

        UpdateCanBuyVisual();
    }

    private void Save()
    {
        SaveItemLevels(_items, SAVE_PATH);
    }

    public override void PrintPresenters()
    {
        for (int i = 0; i < _presenters.Count; i++)
        {
            _presenters[i].Print();
        }
    }

    private void UpdateUpgradableValues()
    {
        for (int i = 0; i < _items.Length; i++)
            _items[i].Init();
    }
}
