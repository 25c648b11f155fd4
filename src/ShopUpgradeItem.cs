using UnityEngine;

/// <summary>
/// Links one ShopUpgrade to the game value it changes and to the presenter that displays it.
/// </summary>
public class ShopUpgradeItem : MonoBehaviour
{
    [SerializeField] protected ShopUpgrade _shopUpgrade;
    [SerializeField] protected UpgradableValue _upgradableValue;
    [SerializeField] private bool _useFakeValue;
    [SerializeField] private string _valuePostfix;

    protected ShopUpgradePresenter _shopUpgradePresenter;

    public ShopUpgrade ShopUpgrade => _shopUpgrade;
    public ShopUpgradePresenter ShopUpgradePresenter => _shopUpgradePresenter;
    public bool CanBuy => ShopUpgrade.Price <= Storage.Currency.Balance && ShopUpgrade.IsCompletelyUpgraded == false;
    public UpgradableValue UpgradableValue => _upgradableValue;

    /// <summary>
    /// Applies the saved level's value without any UI feedback, unlike UpdateUpgradableValue.
    /// </summary>
    public void Init()
    {
        _upgradableValue.GetAvailableContainer().SetValue(_shopUpgrade.CurrentValue);
    }

    public void Init (ShopUpgradePresenter presenter)
    {
        _shopUpgradePresenter = presenter;

        if (ShopUpgrade.IsCompletelyUpgraded)
        {
            _shopUpgradePresenter.PlayMaxUpgrade();
        }
        else
        {
            string postfix = ShopUpgrade.Price.ToString();
            // A thin space goes between the number and the currency suffix looked up by price.
            postfix += "â€‰";
            // If no suffix is found for this price, buffer is null and the string gains nothing.
            UIUpgradableValuesDrawer.currency.TryGetValue(ShopUpgrade.Price, out string buffer);
            postfix += buffer;

            _shopUpgradePresenter.DrawPrice(postfix);
        }           
    }

    public virtual void Print()
    {
        // Example with fake values 10 and 15 and postfix "%": "10% > 15%"; a maxed item shows only
        // "10%".
        var postfix = ShopUpgrade.IsCompletelyUpgraded == false ?
            " > " + (_useFakeValue ? ShopUpgrade.FakeNext : ShopUpgrade.CurrentNext) + _valuePostfix
            : "";

        _shopUpgradePresenter.DrawValue((_useFakeValue ? ShopUpgrade.FakeCurrent : ShopUpgrade.CurrentValue) + _valuePostfix + postfix);

        if (ShopUpgrade.IsCompletelyUpgraded == false)
        {
            int price = ShopUpgrade.Price;
            string postfixPrice = price.ToString();
            postfixPrice += "â€‰"; 
            UIUpgradableValuesDrawer.currency.TryGetValue(price, out string buffer);
            postfixPrice += buffer;

            _shopUpgradePresenter.DrawPrice(postfixPrice);
        }
    }

    public void UpdateUpgradableValue()
    {
        // Sets the value, then triggers the multiplier text and the plus-sign effect for that
        // value's name.
        _upgradableValue.GetAvailableContainer().SetValue(_shopUpgrade.CurrentValue);

        UIUpgradableValueInfoDrawer.Instance.PrintMulitply(_upgradableValue.Name);
        UpgradableValueChangingDrawer.Instance.ProdicePlusSignText(_upgradableValue.Name);
    }
}
