/*
 * Shows one hybrid egg offer made from two parent dinos and relays its purchase. Init must run
 * first, because CanBuy reads the wallet and Print looks up the hybrid's info through the manager.
 * Print fills in the hybrid's icon, name and fixed price, and hands each parent's info to its icon
 * view. The DinoCount of each parent view then gates CanBuy. Buy raises BuyRequest, and the
 * handler calls OnPurchased to raise Purchased.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HybridEggPresenter : MonoBehaviour, ICostable
{
    public UnityAction<HybridEggPresenter> BuyRequest;
    public UnityAction<HybridEggPresenter> Purchased;

    [SerializeField] private DinoIcon _mainParentPresenter;
    [SerializeField] private DinoIcon _secondParentPresenter;

    [Header("Presentation:")]
    [SerializeField] private Image _icon;
    [SerializeField] private Text _name;
    [SerializeField] private Text _priceField;
    [SerializeField] private ProgressBarView _progressBarView;

    [SerializeField] private GameObject _button;
    [SerializeField] private GameObject _completedIcon;
    [SerializeField] private GameObject _lockImage;
    [SerializeField] private GameObject _priceLockImage;
    /// <summary>
    /// Fixed price set in the inspector, 15000 by default; it does not come from the hybrid type.
    /// </summary>
    [SerializeField] private int _price = 15000;

    private WalletSO _wallet;
    private DinosManager _dinosManager;

    public DinoTypeSO HybridType { get; private set; }
    public DinosManager.DinoInfo HybridDinoInfo { get; private set; }
    public int Price => _price;
    public Button PurchaseButton => _button.GetComponent<Button>();

    public bool CanBuy
    {
        get
        {
            // Both parents must have at least one dino.
            return _wallet.Balance >= Price && _secondParentPresenter.DinoCount > 0 && _mainParentPresenter.DinoCount > 0;
        }
    }

    public void OnPurchased()
    {
        Purchased?.Invoke(this);
    }

    public void OnPurchaseFailed()
    {

    }

    public void Init(WalletSO wallet, DinosManager dinosManager)
    {
        _wallet = wallet;
        _dinosManager = dinosManager;
    }

    public void Print(HybridDinoInfo hybridDinoInfo, bool canBuy)
    {
        PrintHybridInfo(hybridDinoInfo, canBuy);
        PrintParentInfo(_mainParentPresenter, hybridDinoInfo.MainParentInfo);
        PrintParentInfo(_secondParentPresenter, hybridDinoInfo.SecondParentInfo);
    }

    private void PrintHybridInfo(HybridDinoInfo hybridDinoInfo, bool canBuy)
    {
        HybridType = hybridDinoInfo.HybridInfo.GetDinoTypeSO;
        _icon.sprite = HybridType.Icon;
        _name.text = HybridType.Name;
        _priceField.text = StringTool.GetShortenStringValue(Price);

        // The info is looked up on the first Print and then kept, so a later Print with another
        // hybrid changes HybridType but not HybridDinoInfo.
        if (HybridDinoInfo == null)
            HybridDinoInfo = _dinosManager.GetDinoInfo(DinoStatus.Available, HybridType.ID);
    }

    private void PrintParentInfo(DinoIcon parentPresenter, DinosManager.DinoInfo parentInfo)
    {
        parentPresenter.DinoTypeInfo = parentInfo;
    }

    public void Buy()
    {
        BuyRequest?.Invoke(this);
    }
}
