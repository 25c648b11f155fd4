using DG.Tweening;
using Extensions;
using UnityEngine;
using UnityEngine.UI;

public class ShopUpgradePresenter : MonoBehaviour
{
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

    private float _lastProgress;

    /// <summary>
    /// Fraction of max level, e.g. level 3 of 12 gives 0.25; the float cast avoids integer
    /// division.
    /// </summary>
    private float UpgradeProgress => (float)_shopUpgrade.Level / _shopUpgrade.MaxLevel;

    private bool _isFakeValue;
    private string _valuePostfix;

    /// <summary>
    /// Needs the cost container present, initialized and unlocked, with a balance of at least the
    /// current cost.
    /// </summary>
    public bool CanBuy => _shopUpgrade.IsInitialized 
                          && _shopUpgrade.CanBuy
                          && _shopUpgrade.CostValue?.Container != null
                          && _shopUpgrade.CostValue.Container.Balance >= _shopUpgrade.CurrentCost
                          && _shopUpgrade.CostValue.Container.IsUnlocked
                          && _shopUpgrade.CostValue.Container.IsInitialized;

    /// <summary>
    /// Call before Print; _lastProgress becomes the start point of the first progress bar tween.
    /// </summary>
    public void Init(ShopUpgrade shopUpgrade, bool useFakeValue, string valuePostfix = "")
    { 
        _shopUpgrade = shopUpgrade;
        _lastProgress = UpgradeProgress;
        _isFakeValue = useFakeValue;
        _valuePostfix = valuePostfix;
    }

    public void Print()
    {
        _description.text = _shopUpgrade.Description;
        
        if (_icon != null) _icon.sprite = _shopUpgrade.Icon;

        // Fake values are shown as they are; others go through LongToFloat with Border as its
        // second argument.
        float currentValueFormated = _isFakeValue ? _shopUpgrade.CurrentValue : Extensions.Format.LongToFloat(_shopUpgrade.CurrentValue, (int)_shopUpgrade.Border);
        float nextValueFormated = _isFakeValue ? _shopUpgrade.NextValueValue : Extensions.Format.LongToFloat(_shopUpgrade.NextValueValue, (int)_shopUpgrade.Border);

        _currentValue.text = currentValueFormated + _valuePostfix;
        _nextValue.text = nextValueFormated + _valuePostfix;

        if (_shopUpgrade.CurseValue != null) _currentValue.text += $" {_shopUpgrade.CurseValue}";

        if (_shopUpgrade.IsLocked == true)
            Lock();
        else
            Unlock();
        
        // An inactive dependent upgrade shows its condition and lock, then returns early, so
        // price, progress and completed state stay as they were.
        if (_shopUpgrade.HaveDependence && _shopUpgrade.IsActive == false)
        {
            _button.SetActive(false);

            _conditionContainer.SetActive(true);
            PrintConditionValue(_shopUpgrade.ConditionValue.ToString());

            _presenterLock.SetActive(true);

            return;
        }

        if (!CanBuy)
        {
            _priceLock.SetActive(true);
            _button.SetActive(false);
            _arrow.SetActive(false);

            // The arrow appears only when the balance is below the cost, not for the other reasons
            // CanBuy can fail.
            if (_shopUpgrade.IsInitialized && _shopUpgrade.CostValue.Container.Balance < _shopUpgrade.CurrentCost)
                _arrow.SetActive(true);
        }
        else
        {
            _priceLock.SetActive(false);
        }

        // A cost of zero or less is shown as "-1".
        _price.text = (_shopUpgrade.CurrentCost <= 0 ? "-1" : Extensions.Format.LongToFloat(_shopUpgrade.CurrentCost, (int)_shopUpgrade.Border).ToString()) + "";
        
        // With a curse value, the price text is replaced by the cost value's own string.
        if(_shopUpgrade.CurseValue != null) _price.text = _shopUpgrade.CostValue.ToString();

        if (_shopUpgrade.CanBuy && (_progressBarView != null))
        {
            _progressBarView.TweenFillAmount(_lastProgress,
                UpgradeProgress,
                .5f);
        }

        // Below here only for upgrades that can no longer be bought: the completed icon and next
        // value are shown and the bar is set full.
        if (_shopUpgrade.CanBuy)
            return;
        
        if (_button != null) _button.SetActive(false);
        if (_completedValue != null) _completedValue.gameObject.SetActive(true);
        if (_price != null) _price.gameObject.SetActive(false);
        
        _completedValue.text = nextValueFormated + _valuePostfix;
        _completedIcon.SetActive(true);

        if (_currentValue != null) _currentValue.gameObject.SetActive(false);
        if (_nextValue != null) _nextValue.gameObject.SetActive(false);
        if (_progressBarView != null) _progressBarView.FillAmount = 1;
    }

    public void Upgrade() => _shopUpgrade.Upgrade();

    public void PrintConditionValue(string value)
    {
        if (_conditionAmount != null)
            _conditionAmount.text = value;
    }

    public void Lock()
    {
        // Locking only dims the icon to alpha 0.25; Unlock sets it back to 1.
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
