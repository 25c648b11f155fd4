/*
 * Shows one egg type in the shop and relays its purchase. Init stores the dino info that supplies
 * the price, icon and name. Buy raises BuyRequest, and the shop handles payment. The shop then
 * calls OnPurchased, which raises Purchased so the egg can be spawned. Print refreshes the shown
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EggShopPresenter : MonoBehaviour, ICostable
{
    public UnityAction<EggShopPresenter> BuyRequest;
    public UnityAction<EggShopPresenter> Purchased;


    [Header("Presentation:")]
    [SerializeField] private Image _icon;
    [SerializeField] private Text _name;
    [SerializeField] private Text _currentValue;
    [SerializeField] private Text _nextValue;
    [SerializeField] private Text _priceField;
    [SerializeField] private ProgressBarView _progressBarView;

    [SerializeField] private GameObject _button;
    [SerializeField] private GameObject _completedIcon;
    [SerializeField] private GameObject _arrow;
    [SerializeField] private Text _completedValue;
    [SerializeField] private GameObject _lockImage;
    [SerializeField] private GameObject _priceLockImage;
    [SerializeField] private WalletSO _wallet;
    

    public DinoTypeSO DinoType => DinoInfo.GetDinoTypeSO;
    public DinosManager.DinoInfo DinoInfo { get; private set; }
    public int Price => DinoType.Price;

    public bool CanBuy
    {
        get
        {
            // The balance must cover the price, equal or more, and fewer than 1000000 must have
            // been bought. For example, balance 500, price 500 and count 3 gives true.
            return _wallet.Balance >= Price && DinoInfo.PuchesedCount < 1000000;
        }
    }

    public GameObject BuyButton => _button;

    public void OnPurchased()
    {
        Purchased?.Invoke(this);
    }

    public void OnPurchaseFailed()
    {
        
    }

    public void Init(DinosManager.DinoInfo dinoInfo)
    {
        DinoInfo = dinoInfo;

        _priceField.text = StringTool.GetShortenStringValue(Price);

        // The price lock uses the same 1000000 cap as CanBuy, but it is set only here, when Init
        // runs.
        _priceLockImage.SetActive(DinoInfo.PuchesedCount >= 1000000);

        _icon.sprite = DinoType.Icon;

        _name.text = DinoType.Name;
    }

    public void Print(DinosManager.DinoInfo dinoInfo, bool canBuy)
    {
        // Shows the purchase count of the info that Init stored.
        _currentValue.text = DinoInfo.PuchesedCount.ToString();
    }

    public void Buy()
    {
        BuyRequest?.Invoke(this);
    }
}
