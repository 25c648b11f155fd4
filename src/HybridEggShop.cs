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
    private List<HybridEggPresenter> _presenters = new List<HybridEggPresenter>();
    private List<HybridDinoInfo> _dinoInfos = new List<HybridDinoInfo>();
    

    /// <summary>
    /// Open only when at least one presenter is in the Buy state; with no presenters created this
    /// is false.
    /// </summary>
    public override bool CanBeOpened => _presenters.Any(x => x.CurrentState == UpgradePresenter.State.Buy) == true;
    
    protected override void UpdateCanBuyVisual()
    {
        base.UpdateCanBuyVisual();
        // Drives the tab marker in addition to the base particle, both from the same check.
        _tabCanBuyPoint.SetActive(CanBuySomething());
    }

    public override void Show()
    {
        base.Show();
        UpdateCanBuyVisual();
    }

    public override bool CanBuySomething()
    {
        return _presenters.Any(x => x.CurrentState == UpgradePresenter.State.Buy);
    }

    protected override void OnBalanceChanged()
    {
        _presenters.ForEach(x => x.UpdateView());
    }

    public override void CreateUpgradePresenters()
    {
        var combinations = _hybridDinoCombinations;

        // One presenter per combination, created in array order, so presenter order matches
        // _hybridDinoCombinations order.
        foreach (var eggShopPresenter in combinations.Select(combination => Instantiate(_presenterPrefab, presentersParent)))
        {
            eggShopPresenter.Init(wallet, _dinosManager);
            // The lambda captures the loop variable; each listener gets its own presenter because
            // foreach declares it per iteration.
            eggShopPresenter.PurchaseButton.onClick.AddListener(delegate { OnPurchased(eggShopPresenter); });

            _presenters.Add(eggShopPresenter);
        }
    }

    public override void PrintPresenters()
    {
    }

    private void OnPurchased(HybridEggPresenter eggShopPresenter)
    {
        // The coroutine starts before Buy, so it reads the presenter state from before the count
        // increment and withdrawal.
        StartCoroutine(SpitEgg(eggShopPresenter));

        Buy(eggShopPresenter);
    }

    private IEnumerator SpitEgg(HybridEggPresenter eggShopPresenter)
    {
        var hybridDino = eggShopPresenter.Hybrid;
        // Only the first share of combinations is searched, e.g. 0.5 with 6 combinations gives
        // maxIndex 3.
        var maxIndex = Mathf.RoundToInt(hybridDino.LevelPercentForOpenVersion * _hybridDinoCombinations.Length);

        var index = _hybridDinoCombinations.Where((x, i) => i < maxIndex).Select(x => x.GetDino()).FirstOrDefault(x => x == hybridDino.Id);

        // First throws if _dinoInfos holds no entry with this id.
        var hybridDinoInfo = _dinoInfos.First(x => x.HybridInfo.Id == index);

        var egg = Instantiate(_eggContainer.GetEgg(index), Vector3.one * 1.5f, Quaternion.identity);
        
        var timeout = 15f;
        var borderTimer = 0.2f;
        // The wait covers the border time as well, so the loop runs 15.2 seconds before the extra
        // 0.2 second delay.
        timeout += borderTimer;
        var time = Time.unscaledTime;
        
        HapticController.Play(HapticPatterns.PresetType.Success);
        
        // Unscaled time keeps the wait running when timeScale is zero.
        while (Time.unscaledTime - time < timeout)
            yield return null;

        yield return YieldHelper.Delay(borderTimer);

        _player.EggCollected?.Invoke(hybridDinoInfo.HybridInfo.Id);
    }

    private void Buy(HybridEggPresenter shopPresenter)
    {
        shopPresenter.CurrentUpgradeCount++;
        // The price is read after the count increment, so it is whatever CurrentPrice returns for
        // the new count.
        _player.Curreny.WithdrawMoney(shopPresenter.CurrentPrice);
    }
}
