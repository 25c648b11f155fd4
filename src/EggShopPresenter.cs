using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PhotoSynthesis.RGR;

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
    

    /// <summary>
    /// The type is taken from the current episode's egg package by sibling index. Reordering
    /// children in the hierarchy changes which dino this presenter shows.
    /// </summary>
    public DinoTypeSO DinoType => GameController.Instance.Packages.FindEggPackage(GameController.Instance.Player.Episode.ID).Dinos[transform.GetSiblingIndex()];
    public DinosManager.DinoInfo DinoInfo { get; private set; }
    public int Price => Player.GetEggShopPrice(DinoInfo);

    public bool CanBuy
    {
        get
        {
            bool isEpisodeDino = GameController.Instance.DinosManager.IsEpisodeDino(DinoInfo.TypeID);
            // The dino is available when its state's episode number matches the episode of the
            // current episode's last dino.
            bool isAvailableByEpisode = GameController.Instance.Packages.FindEpisode(GameController.Instance.DinosManager.GetLastDinoByEpisode(GameController.Instance.Player.Episode.ID).State).Number == GameController.Instance.Packages.FindEpisode(DinoInfo.GetDinoTypeSO.State).Number;

            // Purchases stop at one million per dino. Init shows the price lock at the same limit,
            // so the two thresholds must stay equal.
            return GameController.Instance.Player.Balance >= Price && (!isEpisodeDino || isAvailableByEpisode) && DinoInfo.PuchesedCount < 1000000;
        }
    }

    public GameObject BuyButton => _button;

    public void OnPurchased()
    {
        Purchased.SafeInvoke(this);
    }

    public void OnPurchaseFailed()
    {
        
    }

    public void Init(DinosManager.DinoInfo dinoInfo)
    {
        DinoInfo = dinoInfo;

        // Price is computed from the DinoInfo just assigned above, so this line must stay after
        // that assignment.
        _priceField.text = Price.ToMoney();

        _lockImage.SetActive(!GameController.Instance.DinosManager.IsDinoAvailableByEpisode(DinoInfo.GetDinoTypeSO));
        _priceLockImage.SetActive(DinoInfo.PuchesedCount >= 1000000);
        _progressBarView.Show(DinoType);

        _icon.sprite = DinoType.IconDynamic;

        _name.text = DinoType.Name;
    }

    public void Print(DinosManager.DinoInfo dinoInfo, bool canBuy)
    {
        // The count comes from the stored DinoInfo, not from the argument passed in.
        _currentValue.text = DinoInfo.PuchesedCount.ToString();
    }

    public void Buy()
    {
        BuyRequest.SafeInvoke(this);
    }
}
