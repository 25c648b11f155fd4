using UnityEngine;

public class PickedMoneyPresenter : MonoBehaviour
{
    [SerializeField] private Color _mainColor;
    [SerializeField] private Color _currencyColor;
    [SerializeField, Space(15)] private MoneyPicker _moneyPicker;
    [SerializeField] private UIFloatTextPresenter _floatTextPresenter;

    private string _currencyHTMLColor;

    private void Awake()
    {
        _currencyHTMLColor = _currencyColor.ToHexRGB();
        _moneyPicker.WadPicked.AddListener(OnPicked);
    }

    /// <summary>
    /// Shows MoneyAmount with the currency symbol in its own rich-text colour and the number in
    /// _mainColor.
    /// </summary>
    private void OnPicked(WadOfMoney wadOfMoney)
    {
        string moneyText = wadOfMoney.MoneyAmount + $"<#{_currencyHTMLColor}> {CurrencySymbols.Dollar}";
        
        _floatTextPresenter.Present(moneyText, _mainColor);
    }
}
