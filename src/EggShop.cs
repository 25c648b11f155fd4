using DG.Tweening;
using Lofelt.NiceVibrations;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class EggShop : Shop
{
    [SerializeField] private DinoTypeSO[] _dinoTypes;
    [SerializeField] private EggShopPresenter _presenterPrefab;
    [SerializeField] private EggContainer _eggContainer;
    [SerializeField] private GameObject _tabCanBuyPoint;

    [Inject] private Player _player;
    [Inject] private DinosManager _dinosManager;

    private List<EggShopPresenter> _presenters = new List<EggShopPresenter>();
    private List<DinosManager.DinoInfo> _dinoInfos = new List<DinosManager.DinoInfo>();

    public override bool CanBeOpened => true;

    public List<EggShopPresenter> Presenters => _presenters;
    public bool IsNewDinosaurPurchase { get; private set; }

    protected override void UpdateCanBuyVisual()
    {
        base.UpdateCanBuyVisual();
        _tabCanBuyPoint.SetActive(CanBuySomething());
    }

    public override void Show()
    {
        base.Show();
        OnBalanceChanged();
    }

    public override bool CanBuySomething()
    {
        return _presenters.Exists(p => p.CanBuy);
    }

    public override void CreateUpgradePresenters()
    {
        // Each sold type is offered through its Available info, registered on first use.
        _dinoInfos = _dinoTypes.Select(_dinosManager.GetAvailableDinoInfo).ToList();

        // One presenter per sold type, in _dinoTypes order.
        for (int i = 0; i < _dinoInfos.Count; i++)
        {
            var presenter = Instantiate(_presenterPrefab, presentersParent);
            presenter.Init(_dinoInfos[i]);
            presenter.BuyButton.GetComponent<Button>().onClick.AddListener(presenter.Buy);
            presenter.BuyRequest += Buy;
            presenter.Purchased += OnPurchased;
            _presenters.Add(presenter);
        }
    }

    protected override void OnBalanceChanged()
    {
        // Print is given the Available info and a strict balance-greater-than-price flag. CanBuy,
        // by contrast, allows a balance equal to the price.
        _presenters.ForEach(p => p.Print(_dinosManager.GetDinoInfo(DinoStatus.Available, p.DinoType.ID), wallet.Balance > p.Price));
        UpdateCanBuyVisual();
    }

    public override void PrintPresenters()
    {
        Debug.Log("---------");
        _presenters.ForEach(p => { if (p.isActiveAndEnabled) { Debug.Log($"{p} {p.transform.GetSiblingIndex()}"); } });
    }

    private void OnPurchased(EggShopPresenter eggShopPresenter)
    {
        StartCoroutine(SpitEgg(eggShopPresenter));
    }

    private IEnumerator SpitEgg(EggShopPresenter eggShopPresenter)
    {
        // The container throws an egg of the bought type into the park; it hatches once the
        // player carries it to an enclosure.
        yield return _eggContainer.GetEgg(eggShopPresenter.DinoType, out var egg);
    }

    private void Buy(EggShopPresenter shopPresenter)
    {
        // Nothing changes when the balance does not cover the price.
        if (wallet.IsAbleToBuy(shopPresenter) == false)
            return;

        wallet.Purchase(shopPresenter);

        var dinoInfo = _dinosManager.GetDinoInfo(DinoStatus.Owned, shopPresenter.DinoType.ID);

        if (dinoInfo != null)
        {
            dinoInfo.PuchesedCount++;
        }
        else
        {
            // The first purchase makes the dino owned.
            _dinosManager.SetAvailableDinoEgg(shopPresenter.DinoType, 1);
            IsNewDinosaurPurchase = true;
        }

        // The counts and can-buy marks are printed again after the count change.
        OnBalanceChanged();
        shopPresenter.OnPurchased();
    }
}
