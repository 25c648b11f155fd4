using DG.Tweening;
using Lofelt.NiceVibrations;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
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

    protected override void UpdateCanBuyVisual()
    {
        _tab.GetComponent<Bounce>().IsBouncing = CanBuySomething();
        _tabCanBuyPoint.SetActive(CanBuySomething());
    }

    public override void Show()
    {
        OpenWindow();

        AudioHandler.Shared.PlayEggShop();

        EventBox.SendEvent(EventBox.Type.EGG_SHOP_OPEN);

        if (!_isTabOpened)
        {
            EventBox.SendEvent(EventBox.Type.CLICK_BUTTON);
            EventBox.SendEvent(EventBox.Type.TUTORIAL_TAB_CLOSE);
        }

        _slide.gameObject.SetActive(true);
        OnBalanceChanged();
    }

    public override bool CanBuySomething()
    {
        return _presenters.Exists(p => p.CanBuy);
    }

    public override void CreateUpgradePresenters()
    {
        // Presenters whose dino is not yet owned map to null, and OrderBy on the null test moves
        // them after the owned ones, so owned entries keep their presenter order at the front.
        _dinoInfos = _presenters.Select((p, i) => _dinosManager.GetDinoInfo(DinoStatus.Owned, p.DinoType.ID)).OrderBy(d => d == null).ToList();
        UpdateOneTimeProductPresenters();
        // Null entries are dropped only after UpdateOneTimeProductPresenters has run, so that call
        // still sees one slot per presenter.
        _dinoInfos.RemoveAll(d => d == null);
        // Owned dinos are shown sorted by state, then by level. Presenters past the owned count
        // stay hidden.
        _dinoInfos = _dinoInfos.OrderBy(d => d.GetDinoTypeSO.State).ThenBy(d => d.GetDinoTypeSO.Level).ToList();

        foreach (var presenter in _presenters)
        {
            presenter.gameObject.SetActive(false);
        }

        // This assumes there are at least as many presenters as owned dinos. A longer info list
        // would index past the end of _presenters.
        for (int i = 0; i < _dinoInfos.Count; i++)
        {
            _presenters[i].Init(_dinoInfos[i]);
            _presenters[i].gameObject.SetActive(true);
        }
    }

    protected override void OnBalanceChanged()
    {
        // Print is given the Available info and a strict balance-greater-than-price flag. CanBuy,
        // by contrast, allows a balance equal to the price.
        _presenters.ForEach(p => p.Print(_dinosManager.GetDinoInfo(DinoStatus.Available, p.DinoType.ID), _player.Balance > p.Price));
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
        // The delays space the egg's creation, spit and hatch so each step lines up with its
        // animation: 0.3 s, then 1.1 s, for 1.4 s in total.
        var egg = _eggContainer.CreateEgg().Order;
        yield return new WaitForSeconds(0.3f);
        _eggContainer.SpitEgg(egg);
        yield return new WaitForSeconds(1.1f);
        // Ownership is read again at hatch time, 1.4 s after purchase, so it reflects the state
        // after Buy has run.
        egg.BreakEgg(eggShopPresenter.DinoType.GenderTypeA, _dinosManager.GetDinoInfo(DinoStatus.Owned, eggShopPresenter.DinoType.ID) != null);
    }

    private void Buy(EggShopPresenter shopPresenter)
    {
        AudioHandler.Shared.PlayShopBuy();
        // The price is read before the owned count changes. Price is derived from DinoInfo, so it
        // could differ once the count is incremented.
        _player.ChangeBalance(-shopPresenter.Price);

        var dinoInfo = _dinosManager.GetDinoInfo(DinoStatus.Owned, shopPresenter.DinoType.ID);

        if (dinoInfo != null)
        {
            dinoInfo.PuchesedCount++;
        }
        else
        {
            dinoInfo = _dinosManager.SetAvailableDinoEgg(shopPresenter.DinoType, 0);
            // The event value is the type ID divided by 100, negated. With integer division, ID
            // 1205 gives -12.
            EventBox.SendEvent(EventBox.Type.ADD_TO_LOG, -shopPresenter.DinoType.ID / 100);
        }

        _analytics.Send_EggShopReceipt(shopPresenter.DinoType, _dinosManager.GetCountUniqueDino(), dinoInfo.PuchesedCount);
        // Rebuilding re-sorts and re-initializes every presenter, so a newly owned dino gets its
        // own slot.
        CreateUpgradePresenters();
    }
}
