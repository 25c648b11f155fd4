/*
 * Follows the same flow as the helper shop: cloned presenters, price locks and the tab marker
 * follow the wallet, and a buy charges the wallet, levels up, reapplies every item's value and
 * saves. Affordability comes from each item's CanBuy, so an item with IsActive false is treated as
 * unaffordable and never lights the tab marker. CreateUpgradePresenters must run before OnEnable
 * or any balance change, since only it fills _presenters.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop for player upgrades; the items' levels are stored and restored under its own SAVE_PATH.
/// </summary>
public class ShopPlayerAndAssistents : Shop
{
    private const string SAVE_PATH = "Shop Upgrades";

    [SerializeField] private ShopUpgradeItem[] _items;
    [SerializeField] private GameObject _tabCanBuyPoint;
    [SerializeField] private ShopUpgradePresenter _shopUpgradePresenterPrefab;

    private List<ShopUpgradePresenter> _presenters;

    public override bool CanBeOpened => true;

    protected override void UpdateCanBuyVisual() => _tabCanBuyPoint.SetActive(CanBuySomething());

    public override bool CanBuySomething()
    {
        // An empty item list means nothing is buyable and the marker is hidden.
        for (int i = 0; i < _presenters.Count; i++)
            if (_presenters[i].ShopUpgradeItem.CanBuy)
                return true;

        return false;
    }

    public override void CreateUpgradePresenters()
    {
        LoadLevels();

        _presenters = new List<ShopUpgradePresenter>();

        for (int i = 0; i < _items.Length; i++)
        {
            var presenter = Instantiate(_shopUpgradePresenterPrefab, _shopUpgradePresenterPrefab.transform.parent)
                .Init(_items[i]);
            presenter.transform.localScale = Vector3.one;
            presenter.onBuyRequest += Buy;

            _presenters.Add(presenter);
        }
    }

    protected override void OnBalanceChanged()
    {
        for (int i = 0; i < _presenters.Count; i++)
            if (_presenters[i].ShopUpgradeItem.CanBuy)
                _presenters[i].PriceUnlock();
            else
                _presenters[i].PriceLock();
    }

    public override void PrintPresenters()
    {
        for (int i = 0; i < _presenters.Count; i++)
            _presenters[i].Print();
    }

    private void LoadLevels()
    {
        LoadItemLevels(_items, SAVE_PATH);

        // Pushes each loaded level's value into the game before presenters are drawn.
        for (int i = 0; i < _items.Length; i++)
            _items[i].Init();
    }

    private void OnEnable()
    {
        for (int i = 0; i < _presenters.Count; i++)
            if (_presenters[i].ShopUpgradeItem.CanBuy)
                _presenters[i].PriceUnlock();

        UpdateCanBuyVisual();
    }

    private void OnDisable()
    {
        // Editor sessions skip this save; levels are then written only after purchases.
        if (Application.isEditor)
            return;

        Save();
    }

    private void Buy(ShopUpgrade shopUpgrade)
    {
        // Charging first lets the wallet see the price of the level being bought.
        wallet.Purchase(shopUpgrade);
        shopUpgrade.Upgrade();
        OnUpgaraded();
        Save();
    }

    private void OnUpgaraded()
    {
        // Reapplies every item, not just the bought one, and each item reprints its own presenter.
        UpdateUpgradableValues();
        UpdateCanBuyVisual();
    }

    private void Save()
    {
        SaveItemLevels(_items, SAVE_PATH);
    }

    private void UpdateUpgradableValues()
    {
        for (int i = 0; i < _items.Length; i++)
            _items[i].UpdateUpgradableValue();
    }
}
