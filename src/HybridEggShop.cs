/*
 * Sells hybrid eggs, with one presenter built for each configured parent and hybrid combination
 * and paired by index with a HybridDinoInfo taken from DinosManager. A purchase click checks the
 * presenter, then starts a coroutine that plays a success vibration and asks the egg container for
 * an egg of the hybrid type. It then raises the hybrid's purchase count and charges the wallet.
 * Each wallet balance change reprints every presenter, and the tab marker and base particle show
 * whether any presenter can buy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lofelt.NiceVibrations;
using UnityEngine;
using Zenject;

public class HybridEggShop : Shop
{
    [SerializeField] private HybridDinoCombinationSO[] _hybridDinoCombinations;
    [SerializeField] private HybridEggPresenter _presenterPrefab;
    [SerializeField] private EggContainer _eggContainer;

    [SerializeField] private GameObject _tabCanBuyPoint;
    
    [Inject] private Player _player;
    [Inject] private DinosManager _dinosManager;
    /// <summary>
    /// This list and _dinoInfos are filled together in CreateUpgradePresenters, so index i in one
    /// matches index i in the other, and OnBalanceChanged relies on that pairing.
    /// </summary>
    private List<HybridEggPresenter> _presenters = new List<HybridEggPresenter>();
    private List<HybridDinoInfo> _dinoInfos = new List<HybridDinoInfo>();
    

    /// <summary>
    /// Open only when at least one presenter can buy; with no presenters created this is false.
    /// </summary>
    public override bool CanBeOpened => _presenters.Any(x => x.CanBuy) == true;
    
    protected override void UpdateCanBuyVisual()
    {
        base.UpdateCanBuyVisual();
        // The tab marker follows the same condition as the base particle.
        _tabCanBuyPoint.SetActive(CanBuySomething());
    }

    public override void Show()
    {
        base.Show();
        UpdateCanBuyVisual();
    }

    public override bool CanBuySomething()
    {
        return _presenters.Any(x => x.CanBuy);
    }

    protected override void OnBalanceChanged()
    {
        // Each presenter is reprinted with its stored info, and its own current CanBuy value is
        // passed back in.
        for (int i = 0; i < _presenters.Count; i++)
            _presenters[i].Print(_dinoInfos[i], _presenters[i].CanBuy);
    }

    public override void CreateUpgradePresenters()
    {
        var combinations = _hybridDinoCombinations;

        foreach (var combination in combinations)
        {
            var eggShopPresenter = Instantiate(_presenterPrefab, presentersParent);
            // The three records are looked up once, when the presenter is built, and stored in the
            // struct.
            var hybridDinoInfo = new HybridDinoInfo(_dinosManager.GetAvailableDinoInfo(combination.MainParent),
                _dinosManager.GetAvailableDinoInfo(combination.SecondParent), _dinosManager.GetAvailableDinoInfo(combination.Hybrid));

            eggShopPresenter.Init(wallet, _dinosManager);
            // The first print passes false as the buy flag. Later prints in OnBalanceChanged pass
            // the presenter's own CanBuy.
            eggShopPresenter.Print(hybridDinoInfo, false);
            _dinoInfos.Add(hybridDinoInfo);
            // The delegate captures this iteration's presenter, so each button buys its own egg.
            eggShopPresenter.PurchaseButton.onClick.AddListener(delegate { OnPurchased(eggShopPresenter); });

            _presenters.Add(eggShopPresenter);
        }
    }

    public override void PrintPresenters()
    {
    }

    private void OnPurchased(HybridEggPresenter eggShopPresenter)
    {
        // Nothing is sold without the money and both parents.
        if (eggShopPresenter.CanBuy == false)
            return;

        // StartCoroutine runs SpitEgg up to its first yield right away, so the vibration and the
        // egg request happen before Buy charges the wallet.
        StartCoroutine(SpitEgg(eggShopPresenter));

        Buy(eggShopPresenter);
    }

    private IEnumerator SpitEgg(HybridEggPresenter eggShopPresenter)
    {
        var hybridDino = eggShopPresenter.HybridType;

        VibrationController.Play(HapticPatterns.PresetType.Success);

        // The egg hatches once the player carries it to an enclosure, as a bought egg does.
        yield return _eggContainer.GetEgg(hybridDino, out var egg);
    }

    private void Buy(HybridEggPresenter shopPresenter)
    {
        // The hybrid's purchase count goes up before the wallet charge.
        shopPresenter.HybridDinoInfo.PuchesedCount++;
        // The price is fixed, so the count increment does not change it.
        wallet.Purchase(shopPresenter);
    }
}
