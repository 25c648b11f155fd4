/*
 * Links one ShopUpgrade to the UpgradableValue it drives and to the presenter that shows it.
 * Init() pushes the current level's value into the game; Init(presenter) must run before Print or
 * UpdateUpgradableValue, since both draw on the bound presenter.
 */
using UnityEngine;

public class ShopUpgradeItem : MonoBehaviour
{
    [SerializeField] protected ShopUpgrade _shopUpgrade;
    [SerializeField] protected UpgradableValue _upgradableValue;
    [SerializeField] private bool _useFakeValue;
    [SerializeField] private string _valuePostfix;
    [SerializeField] private WalletSO _wallet;

    protected ShopUpgradePresenter _shopUpgradePresenter;

    public ShopUpgrade ShopUpgrade => _shopUpgrade;
    public ShopUpgradePresenter ShopUpgradePresenter => _shopUpgradePresenter;
    /// <summary>
    /// Buyable only when active, affordable by an inclusive check against the wallet, and below the
    /// top level.
    /// </summary>
    public bool CanBuy => IsActive && ShopUpgrade.Price <= _wallet.Balance && ShopUpgrade.IsCompletelyUpgraded == false;
    public UpgradableValue UpgradableValue => _upgradableValue;
    public bool UseFakeValue => _useFakeValue;
    public string ValuePostfix => _valuePostfix;
    public bool IsActive { get; set; } = true;
    public float ConditionValue { get; set; }

    public void Init()
    {
        // Applies the current level's actual value, never the fake one, whatever _useFakeValue
        // says.
        _upgradableValue.SetValue(_shopUpgrade.CurrentValue);
    }

    public void Init (ShopUpgradePresenter presenter)
    {
        _shopUpgradePresenter = presenter;

        // A fully upgraded item gets its full print; otherwise only the price is drawn here.
        if (ShopUpgrade.IsCompletelyUpgraded)
        {
            _shopUpgradePresenter.Print();
        }
        else
        {
            string postfix = ShopUpgrade.Price.ToString();
            // A thin space goes between the number and the currency sign.
            postfix += "\u2009" + CurrencySymbols.Dollar;

            _shopUpgradePresenter.DrawPrice(postfix);
        }           
    }

    public virtual void Print()
    {
        // With current 10, next 12 and postfix "%", the text is "10% > 12%"; at the top level only
        // the current value, such as "12%", shows.
        var postfix = ShopUpgrade.IsCompletelyUpgraded == false ?
            " > " + (_useFakeValue ? ShopUpgrade.FakeNext : ShopUpgrade.CurrentNext) + _valuePostfix
            : "";

        _shopUpgradePresenter.DrawValue((_useFakeValue ? ShopUpgrade.FakeCurrent : ShopUpgrade.CurrentValue) + _valuePostfix + postfix);

        if (ShopUpgrade.IsCompletelyUpgraded == false)
        {
            int price = ShopUpgrade.Price;
            string postfixPrice = price.ToString();
            postfixPrice += "\u2009" + CurrencySymbols.Dollar;

            _shopUpgradePresenter.DrawPrice(postfixPrice);
        }
    }

    public void UpdateUpgradableValue()
    {
        // Sets the value, then shows the new level on the presenter.
        _upgradableValue.SetValue(_shopUpgrade.CurrentValue);

        _shopUpgradePresenter.Print();
    }
}
