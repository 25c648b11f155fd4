/*
 * Draws one shop upgrade row and forwards buy clicks. Init binds an item, copies its upgrade,
 * fake-value flag and postfix, passes this presenter to the item, and hooks the button to Upgrade.
 * Print redraws the row from the bound upgrade and item state. Locked rows show only their unlock
 * condition, and other rows show price, arrow and an animated progress bar. Maxed rows switch to a
 * completed view. Buying itself is left to whoever listens on onBuyRequest.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopUpgradePresenter : MonoBehaviour
{
    /// <summary>
    /// Raised with the bound upgrade, and only when CanBuy holds at click time.
    /// </summary>
    public UnityAction<ShopUpgrade> onBuyRequest;

    [SerializeField, Header("Base")] private Image _icon;
    [SerializeField] private Text _description;
    [SerializeField] private Text _currentValue;
    [SerializeField] private Text _nextValue;
    [SerializeField] private Text _price;
    [SerializeField] private ProgressBarView _progressBarView;
    [SerializeField] private GameObject _button;
    [SerializeField] private GameObject _completedIcon;
    [SerializeField] private GameObject _arrow;
    [SerializeField] private Text _completedValue;

    [SerializeField, Space] private GameObject _priceLock;
    [SerializeField] private GameObject _presenterLock;

    [SerializeField, Space] private GameObject _conditionContainer;
    [SerializeField] private Text _conditionAmount;

    private ShopUpgrade _shopUpgrade;

    /// <summary>
    /// The progress drawn last time, so the bar can animate from it to the new value.
    /// </summary>
    private float _lastProgress;

    /// <summary>
    /// The fraction of upgrades done, where the last level maps to 1. With UpgradesAmount 5 and
    /// UpgradeTimes 2 this is 2 / 4 = 0.5.
    /// </summary>
    private float UpgradeProgress => (float)_shopUpgrade.UpgradeTimes / (_shopUpgrade.UpgradesAmount - 1);

    private bool _isFakeValue;
    private string _valuePostfix;

    public ShopUpgradeItem ShopUpgradeItem { get; private set; }

    /// <summary>
    /// Needs the item unlocked, an upgrade left and a balance of at least its price.
    /// </summary>
    public bool CanBuy => ShopUpgradeItem.CanBuy;

    public ShopUpgradePresenter Init(ShopUpgradeItem shopUpgradeItem)
    {
        ShopUpgradeItem = shopUpgradeItem;
        Init(shopUpgradeItem.ShopUpgrade, shopUpgradeItem.UseFakeValue, shopUpgradeItem.ValuePostfix);
        shopUpgradeItem.Init(this);
        _button.GetComponent<Button>().onClick.AddListener(Upgrade);
        return this;
    }

    public void Init(ShopUpgrade shopUpgrade, bool useFakeValue, string valuePostfix = "")
    { 
        _shopUpgrade = shopUpgrade;
        // Starts the bar baseline at the current progress, so the first Print does not animate
        // from zero.
        _lastProgress = UpgradeProgress;
        _isFakeValue = useFakeValue;
        _valuePostfix = valuePostfix;
    }

    public void Print()
    {
        _description.text = _shopUpgrade.Description;
        
        if (_icon != null) _icon.sprite = _shopUpgrade.Icon;

        // Fake values are shown as stored. Real ones are long values converted with the upgrade's
        // Border by Extensions.Format.LongToFloat.
        float currentValueFormated = _isFakeValue ? _shopUpgrade.FakeCurrent : Extensions.Format.LongToFloat(_shopUpgrade.CurrentValue, _shopUpgrade.Border);
        float nextValueFormated = _isFakeValue ? _shopUpgrade.FakeNext : Extensions.Format.LongToFloat(_shopUpgrade.CurrentNext, _shopUpgrade.Border);

        _currentValue.text = currentValueFormated + _valuePostfix;
        _nextValue.text = nextValueFormated + _valuePostfix;

        if (ShopUpgradeItem.IsActive == false)
            Lock();
        else
            Unlock();
        
        // An inactive upgrade shows its condition and lock, then returns early, so price,
        // progress and completed state stay as they were.
        _conditionContainer.SetActive(ShopUpgradeItem.IsActive == false);
        _presenterLock.SetActive(ShopUpgradeItem.IsActive == false);

        if (ShopUpgradeItem.IsActive == false)
        {
            _button.SetActive(false);

            PrintConditionValue(ShopUpgradeItem.ConditionValue.ToString());

            return;
        }

        _button.SetActive(true);

        if (!CanBuy)
        {
            _priceLock.SetActive(true);
            _arrow.SetActive(false);

            // The arrow appears only when the balance is below the cost, not when the upgrade is
            // maxed.
            if (_shopUpgrade.IsCompletelyUpgraded == false)
                _arrow.SetActive(true);
        }
        else
        {
            _priceLock.SetActive(false);
            _arrow.SetActive(false);
        }

        // A price of zero or less is drawn as the literal text -1 instead of being converted.
        _price.text = _shopUpgrade.Price <= 0 ? "-1" : Extensions.Format.LongToFloat(_shopUpgrade.Price, _shopUpgrade.Border).ToString();

        if (_shopUpgrade.IsCompletelyUpgraded == false && (_progressBarView != null))
        {
            // Animates from the previously drawn progress to the current one, then stores it so
            // the next Print starts from there.
            _progressBarView.PrintProgress(_lastProgress,
                UpgradeProgress,
                .5f);
            _lastProgress = UpgradeProgress;
        }

        // Everything below runs only for a fully upgraded item and switches the row to its
        // completed view.
        if (_shopUpgrade.IsCompletelyUpgraded == false)
            return;
        
        if (_button != null) _button.SetActive(false);
        if (_completedValue != null) _completedValue.gameObject.SetActive(true);
        if (_price != null) _price.gameObject.SetActive(false);
        
        // The completed text uses the next value, not the current one.
        _completedValue.text = nextValueFormated + _valuePostfix;
        _completedIcon.SetActive(true);

        if (_currentValue != null) _currentValue.gameObject.SetActive(false);
        if (_nextValue != null) _nextValue.gameObject.SetActive(false);
        if (_progressBarView != null) _progressBarView.PrintProgress(1f);
    }

    public void Upgrade()
    {
        if (CanBuy)
            onBuyRequest?.Invoke(_shopUpgrade);
    }

    /// <summary>
    /// Overwrites the price text directly, and the next Print replaces it again.
    /// </summary>
    public void DrawPrice(string price) => _price.text = price;

    public void DrawValue(string value) => _currentValue.text = value;

    public void PrintConditionValue(string value)
    {
        if (_conditionAmount != null)
            _conditionAmount.text = value;
    }

    public void Lock()
    {
        // Keeps the icon's RGB and only dims alpha to 0.25. Unlock restores alpha to 1.
        Color lockColor = _icon.color;
        lockColor.a = .25f;

        _icon.color = lockColor;
    }

    public void PriceLock()
    {
        if (_priceLock != null)
            _priceLock.SetActive(true);
    }

    public void PriceUnlock()
    {
        if (_priceLock != null)
            _priceLock.SetActive(false);
    }
    
    public void Unlock()
    {
        Color lockColor = _icon.color;
        lockColor.a = 1;

        _icon.color = lockColor;
    }
}
