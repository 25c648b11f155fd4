/*
 * Lists helper upgrades as presenters cloned from a template, keeps their price locks and the tab
 * marker in step with the wallet, and on a buy charges the wallet, raises the level, reapplies
 * every item's value and saves. CreateUpgradePresenters must run first, because it alone fills
 * _presenters, which every later handler reads.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Shop for helper upgrades; levels are loaded with the presenters and saved on purchase and on
/// disable under SAVE_PATH, matched to _items by array index.
/// </summary>
public class ShopAssistents : Shop
{
    private const string SAVE_PATH = "Shop Assistents";

    [SerializeField] private ShopUpgradeItem[] _items;
    [SerializeField] private ShopUpgradePresenter _shopUpgradePresenterPrefab;
    [SerializeField] private GameObject _tabCanBuyPoint;

    [SerializeField] private Vector2Int[] _foodHelpersAmountAtDinos, _moneyHelpersAmountAtDinos;

    [Inject] private EnclosuresManager _enclosuresManager;

    private List<ShopUpgradePresenter> _presenters;

    /// <summary>
    /// Read live from the injected manager on each access.
    /// </summary>
    public int DinosAmount => _enclosures.Length;

    private Enclosure[] _enclosures => _enclosuresManager.Enclosures;

    public override bool CanBeOpened => true;

    protected override void UpdateCanBuyVisual() => _tabCanBuyPoint.SetActive(CanBuySomething());

    public override bool CanBuySomething()
    {
        // The first affordable, not fully upgraded item returns true; an empty list gives false
        // and hides the marker.
        for (int i = 0; i < _presenters.Count; i++)
            if (IsAbleToBuy(_presenters[i].ShopUpgradeItem.ShopUpgrade))
                return true;

        return false;
    }

    public override void CreateUpgradePresenters()
    {
        // Loading first means each presenter is built from the saved level, not level zero.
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
            if (IsAbleToBuy(_presenters[i].ShopUpgradeItem.ShopUpgrade))
                _presenters[i].PriceUnlock();
            else
                _presenters[i].PriceLock();
    }

    /// <summary>
    /// Unlike ShopUpgradeItem.CanBuy, this ignores IsActive; the check is inclusive, so a balance
    /// of 100 covers a price of 100.
    /// </summary>
    private bool IsAbleToBuy(ShopUpgrade upgrade) => upgrade.IsCompletelyUpgraded == false && upgrade.Price <= wallet.Balance;

    public override void PrintPresenters()
    {
        for (int i = 0; i < _presenters.Count; i++)
            _presenters[i].Print();
    }

    private void LoadLevels()
    {
        LoadItemLevels(_items, SAVE_PATH);

        // Init has to follow the load, or level-zero values would reach the game.
        for (int i = 0; i < _items.Length; i++)
        {
            switch (i)
            {
                case 0:
                    _items[i].Init();
                    break;
                case 1:
                    _items[i].Init();
                    break;
                case 2:
                default:

                    _items[i].Init();
                    break;
            }
        }
    }

    private void OnEnable()
    {
        // Only unlocks here; locking is left to OnBalanceChanged.
        for (int i = 0; i < _presenters.Count; i++)
            if (IsAbleToBuy(_presenters[i].ShopUpgradeItem.ShopUpgrade))
                _presenters[i].PriceUnlock();

        UpdateCanBuyVisual();
    }

    private void OnDisable()
    {
        // In the editor, disabling saves nothing, so levels persist there only through purchases.
        if (Application.isEditor)
            return;

        Save();
    }

    private void Buy(ShopUpgrade shopUpgrade)
    {
        // The wallet gets the upgrade before its level rises, so a read of Price there sees the
        // level being bought.
        wallet.Purchase(shopUpgrade);
        shopUpgrade.Upgrade();
        OnUpgaraded();
        Save();
    }

    private void OnUpgaraded()
    {
        // Applies the new level to the game stats.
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
