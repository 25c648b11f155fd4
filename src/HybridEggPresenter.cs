using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PhotoSynthesis.RGR;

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

    public DinoTypeSO HybridType { get; private set; }
    public DinosManager.DinoInfo HybridDinoInfo { get; private set; }
    /// <summary>
    /// The hybrid egg price is fixed. It does not depend on how many have been bought.
    /// </summary>
    public int Price => 15000;

    public bool CanBuy
    {
        get
        {
            // Both parents must have at least one dino. The number of owned hybrids of this type
            // may be at most the purchased count, for example 2 owned against 2 purchased still
            // allows one more.
            return GameController.Instance.Player.Balance >= Price && _secondParentPresenter.DinoCount > 0 && _mainParentPresenter.DinoCount > 0 && GameController.Instance.DinosManager.GetPlayerHybrids().FindAll(h => h.DinoTypeInfo.GetDinoTypeSO.ID == HybridType.ID).Count < HybridDinoInfo.PuchesedCount + 1;
        }
    }

    public void OnPurchased()
    {
        Purchased.SafeInvoke(this);
    }

    public void OnPurchaseFailed()
    {

    }

    public void Init(DinosManager.DinoInfo dinoInfo)
    {

    }

    public void Print(HybridDinoInfo hybridDinoInfo, bool canBuy)
    {
        PrintHybridInfo(hybridDinoInfo, canBuy);
    }

    private void PrintHybridInfo(HybridDinoInfo hybridDinoInfo, bool canBuy)
    {
        HybridType = hybridDinoInfo.HybridType;
        _icon.sprite = HybridType.Icon;
        _name.text = HybridType.FullName;
        _priceField.text = Price.ToMoney();

        // The Available info is looked up only once. Later prints keep the first value even if
        // HybridType changes, and CanBuy fails on null until this has run.
        if (HybridDinoInfo == null)
            HybridDinoInfo = GameController.Instance.DinosManager.GetDinoInfo(DinoStatus.Available, hybridDinoInfo.HybridType.ID);
    }

    private void PrintParentInfo(DinoIcon parentPresenter, DinosManager.DinoInfo parentInfo)
    {
        parentPresenter.DinoTypeInfo = parentInfo;
    }

    public void Buy()
    {
        BuyRequest.SafeInvoke(this);
    }
}
