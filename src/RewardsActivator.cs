using UnityEngine;
using Zenject;

public class RewardsActivator: MonoBehaviour
{
    [SerializeField] private SatietyRewardPresenter _satietyRewardPresenter;
    [SerializeField] private HelperAndVisitersOffer _helperAndVisitersOffer;
    [SerializeField] private MoneyStackRewardSpawnCooldown _moneyStackRewardSpawn;
    [SerializeField] private SuperHelperSpawner _helperSpawner;
    [Inject] private RewardsInit _rewardsInit;

    public void Enable()
    {
        // Exactly one reward source is enabled: the one matching the reward chosen by RewardsInit.
        _satietyRewardPresenter.enabled = _rewardsInit.CurrentReward == _satietyRewardPresenter.Reward;
        _helperAndVisitersOffer.enabled = _rewardsInit.CurrentReward == _helperAndVisitersOffer.Reward;
        // A type check, so any MoneyStackReward instance turns on cooldown spawning.
        _moneyStackRewardSpawn.enabled = _rewardsInit.CurrentReward is MoneyStackReward;
        _helperSpawner.enabled = _rewardsInit.CurrentReward == _helperSpawner._super;
    }

    public void Disable()
    {

    }
}
