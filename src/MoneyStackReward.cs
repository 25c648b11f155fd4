/*
 * Implements a money stack that is offered as a reward. Applying it fills its MoneyStack with wads
 * from a pool, and each wad carries a share of a reward worked out from the enclosures' dino
 * count. It then plays a punch-scale tween and waits until every wad has been taken, after which
 * it raises Picked and destroys itself. Init must run first, because CurrentReward and ApplyReward
 * use the manager and pool it sets.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MoneyStackReward : Reward
{
    /// <summary>
    /// Raised once the last wad is gone and just before this object is destroyed.
    /// </summary>
    public UnityAction<MoneyStackReward> Picked;

    [SerializeField] private MoneyStackRewardPresenter _stackRewardPresenter;
    [SerializeField] private MoneyStack _moneyStack;
    [SerializeField] private Collider _collider;
    [SerializeField] private int[] _moniesPerDino;
    [SerializeField] private int _wadsAmountToSpawn;
    [SerializeField] private PunchAnimationSettings _appearSettings;

    private WadOfMoneyPool _wadOfMoneyPool;
    private EnclosuresManager _enclosuresManager;

    public int CurrentReward
    {
        get
        {
            int dinosAmount = _enclosuresManager.GetDinosAmount;

            int money;

            // Dino counts beyond the table scale its last entry by whole multiples of (Length -
            // 1); e.g. table {5,10,20}, 5 dinos gives 20 * (5 / 2) = 40. Zero dinos reads the first
            // entry.
            if (dinosAmount > _moniesPerDino.Length - 1)
                money = _moniesPerDino[_moniesPerDino.Length - 1] * (dinosAmount / (_moniesPerDino.Length - 1));
            else
                money = _moniesPerDino[Mathf.Max(dinosAmount - 1, 0)];

            return money;
        }
    }

    public void Init(EnclosuresManager enclosuresManager, Player player, WadOfMoneyPool wadOfMoneyPool)
    {
        _enclosuresManager = enclosuresManager;
        _wadOfMoneyPool = wadOfMoneyPool;
        _moneyStack.Init(player.MoneyPicker);
    }

    public override void ApplyReward()
    {
        // Takes _wadsAmountToSpawn wads from the pool, sharing the current reward between them; the
        // offer area is closed so the stack pays once.
        _collider.enabled = false;

        for (int i = 0; i < _wadsAmountToSpawn; i++)
        {
            WadOfMoney wadOfMoney = _wadOfMoneyPool.GetObject();
            // Integer division drops the remainder: 100 shared over 3 wads gives 33 each, so 99 in
            // total. CurrentReward is recomputed on each pass of the loop.
            wadOfMoney.Init(CurrentReward / _wadsAmountToSpawn);
            _moneyStack.Add(wadOfMoney);
        }

        _moneyStack.transform.DOPunchScale(_appearSettings.Punch, _appearSettings.Duration, _appearSettings.Vibrato, _appearSettings.Elasticity);
        // The coroutine checks the stack once per frame and ends only when its wad list is empty.
        StartCoroutine(WaitForPicked());
    }

    protected override void Awake()
    {
        base.Awake();
        // Base Reward.ShowReward hides _rewardPresenter, so this has to be set before any reward
        // is granted.
        _rewardPresenter = _stackRewardPresenter;
    }

    private void OnEnable()
    {
    }

    private JsonMoneyStack GetJsonMoneyStack()
    {
        return new JsonMoneyStack(new[] { new JsonMoney(CurrentReward) });
    }

    private IEnumerator WaitForPicked()
    {
        yield return new WaitUntil(() => _moneyStack.WadOfMonies.Count == 0);
        OnPicked();
    }

    private void OnPicked()
    {
        Picked?.Invoke(this);
        Destroy(gameObject);
    }
}
