using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop for player upgrades; the whole item array is stored and restored under its own SAVE_PATH.
/// </summary>
public class ShopPlayerAndAssistents : Shop
{
    private const string SAVE_PATH = "Shop Upgrades";

    [SerializeField] private ShopUpgradeItem[] _items;
    [SerializeField] private GameObject _tabCanBuyPoint;
    [SerializeField] private ShopUpgradePresenter _shopUpgradePresenterPrefab;

    private List<ShopUpgradePresenter> _presenters;

    public override bool CanBeOpened => true;

    protected override void UpdateCanBuyVisual() => _canBuyPoint.SetActive(CanBuySomething());

    public override bool CanBuySomething()
    {
        for (int i = 0; i < _presenters.Count; i++)
            if (_presenters[i].ShopUpgradeItem.CanBuy)
                return true;

        return false;
    }

    public override void CreateUpgradePresenters()
    {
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
                _presenters[i].SetBuyable();
            else
                _presenters[i].SetUnBuyable();
    }

    public override void PrintPresenters()
    {
        for (int i = 0; i < _presenters.Count; i++)
            _presenters[i].Print();
    }

    private void OnEnable()
    {
        var data = SaveSystem.Instance.Load<UpgradesData>(SAVE_PATH);

        Debug.Log(data == null);

        if (data != null && data.PlayerUpgrades != null)
        {
            // Replaces the serialized items with the loaded ones; presenters created earlier still
            // point to their own items.
            _items = data.PlayerUpgrades;
            Debug.Log("Load");
        }

        // Only sets presenters to buyable; the unbuyable state is left to OnBalanceChanged.
        for (int i = 0; i < _presenters.Count; i++)
            if (_presenters[i].ShopUpgradeItem.CanBuy)
                _presenters[i].SetBuyable();

        UpdateCanBuyVisual();
    }

    private void OnDisable()
    {
        if (Application.isEditor)
            return;

        Save();
    }

    private void Buy(ShopUpgrade shopUpgrade)
    {
        shopUpgrade.Upgrade();
        OnUpgaraded();

        // The sound plays after the upgrade even when the item was already maxed and nothing
        // changed.
        ButtonUIEvents.s_shippingPanel.UIShippingPanel.PlayClaimedUpgradesSFX();
    }

    private void OnUpgaraded()
    {
        UpdateUpgradableValues();
        UpdateCanBuyVisual();
    }

    private void Save()
    {
        // The assistant list is null here, the mirror image of the other shop's save.
        SaveSystem.Instance.Save(new UpgradesData(null, _items), SAVE_PATH);
    }

    private void UpdateUpgradableValues()
    {
        for (int i = 0; i < _items.Length; i++)
            _items[i].UpdateUpgradableValue();
    }
}
