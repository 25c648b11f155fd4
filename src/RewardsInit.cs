using UnityEngine;

public class RewardsInit : MonoBehaviour
{
    [SerializeField] private string _rewardedAdUnitId;
    [SerializeField] private RewardPresenter _rewardScreen;

    public Reward CurrentReward { get; private set; }
    public RewardPresenter RewardScreen => _rewardScreen;

    private void Awake()
    {
        // Subscribed per instance and never removed; a hidden ad on any unit reloads this unit's
        // ad.
        MaxSdkCallbacks.Rewarded.OnAdHiddenEvent += (adUnitId, adInfo) => LoadRewardedAd();
    }

    public void LoadRewardedAd()
    {
        MaxSdk.LoadRewardedAd(_rewardedAdUnitId);
    }

    public void ShowRewardedAd(Reward reward)
    {
        // Stored before showing so it is already set when any ad callback reads it.
        CurrentReward = reward;
        MaxSdk.ShowRewardedAd(_rewardedAdUnitId);
    }
}
