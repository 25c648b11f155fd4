/*
 * Starts the reward systems in one call: it enables the satiety presenter, the helper and visitor
 * offer and the money stack spawn timer, then loads the super helper spawner. Disable does
 * nothing, so these systems stay active.
 */
using Gameplay;
using UnityEngine;

public class RewardsActivator: MonoBehaviour
{
    [SerializeField] private SatietyRewardPresenter _satietyRewardPresenter;
    [SerializeField] private HelperAndVisitersOffer _helperAndVisitersOffer;
    [SerializeField] private MoneyStackRewardSpawnCooldown _moneyStackRewardSpawn;
    [SerializeField] private SuperHelperSpawner _helperSpawner;

    public void Enable()
    {
        _satietyRewardPresenter.Enable();
        _helperAndVisitersOffer.Enable();
        _moneyStackRewardSpawn.Enable();
        _helperSpawner.Load();
    }

    public void Disable()
    {

    }
}
