using UnityEngine;
using UnityEngine.Events;

public class MoneyStackReward : Reward
{
    /// <summary>
    /// Raised with this instance so the spawner can find and free the point holding it.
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

    /// <summary>
    /// Recomputed on every read from the current dino count, so the shown and granted value follows
    /// park growth.
    /// </summary>
    public int CurrentReward
    {
        get
        {
            int dinosAmount = _enclosuresManager.DinosAmount;

            int money;

            // Dino counts beyond the table scale its last entry by whole multiples of (Length -
            // 1); e.g. table {5,10,20}, 5 dinos gives 20 * (5 / 2) = 40. Zero dinos indexes -1 and
            // throws.
            if (dinosAmount > _moniesPerDino.Length - 1)
                money = _moniesPerDino[_moniesPerDino.Length - 1] * (dinosAmount / (_moniesPerDino.Length - 1));
            else
                money = _moniesPerDino[dinosAmount - 1];

            return money;
        }
    }

    public void Init(EnclosuresManager enclosuresManager, Player player, WadOfMoneyPool wadOfMoneyPool)
    {
        _enclosuresManager = enclosuresManager;
        _wadOfMoneyPool = wadOfMoneyPool;
    }

    public override void ApplyReward()
    {
        // Takes _wadsAmountToSpawn wads from the pool for the stack's visuals, then centres the
        // pivot so the punch animation scales around the middle.
        _moneyStack.SetSprites(_wadOfMoneyPool.Get(_wadsAmountToSpawn));
        _moneyStack.SetPivotToCenter();
        _moneyStack.PlayAppearAnimation(_appearSettings.DurationInSeconds, _appearSettings.PunchValue, _appearSettings.Elasticity, _appearSettings.Vibrato);
    }

    protected override void Awake()
    {
        // Awake reads CurrentReward, so the enclosures manager must already be assigned when this
        // runs.
        _moneyStack.Init(CurrentReward);
    }

    private void OnEnable()
    {
    }

    private void Start()
    {
        _moneyStack.Load();
    }

    private JsonMoneyStack GetJsonMoneyStack()
    {
        JsonMoneyStack jsonMoneyStack = new JsonMoneyStack(CurrentReward);
        return jsonMoneyStack;
    }

    private void OnPicked()
    {
        Picked?.Invoke(this);
    }
}
