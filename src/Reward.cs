/*
 * Base class for rewards paid for by watching a rewarded ad. Watch reports the offer and asks
 * RewardsInit to show an ad for this reward. Every live Reward listens to the MAX SDK rewarded
 * callback, and only the one that RewardsInit holds as current applies itself, hides its presenter
 * and raises Applied. Subclasses supply ApplyReward and _rewardPresenter.
 */
using Lofelt.NiceVibrations;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public abstract class Reward : MonoBehaviour
{
    public UnityEvent Applied;

    [SerializeField] private string _rewardName;
    protected SDKEventsRaiser _sdkEventsRaiser;
    private RewardsInit _rewardsInit;
    protected RewardPresenter _rewardPresenter;

    [Inject]
    public void SetRewardInit(RewardsInit rewardsInit) => _rewardsInit = rewardsInit;

    [Inject]
    public void SetSDKEventsRaiser(SDKEventsRaiser sdkEventsRaiser) => _sdkEventsRaiser = sdkEventsRaiser;

    public abstract void ApplyReward();

    protected virtual void Awake()
    {
        // The handler is attached to a static SDK event, so every instance receives every rewarded
        // ad.
        MaxSdkCallbacks.Rewarded.OnAdReceivedRewardEvent += OnRewardWatched;
    }

    private void OnDestroy()
    {
        // Detaching here keeps the static event from calling into destroyed rewards.
        MaxSdkCallbacks.Rewarded.OnAdReceivedRewardEvent -= OnRewardWatched;
    }

    protected void RewardOfferReport()
    {
        _sdkEventsRaiser.ReportOnRewardOffer(_rewardName);
    }

    private void OnRewardWatched(string adUnitId, MaxSdkBase.Reward reward, MaxSdkBase.AdInfo adInfo)
    {
        if (_rewardsInit.CurrentReward == this)
        {
            ShowReward();
        }
    }

    public void Watch()
    {
        RewardOfferReport();
        _rewardsInit.ShowRewardedAd(this);
    }

    private void ShowReward()
    {
        ApplyReward();
        _rewardPresenter.Hide();
        Applied?.Invoke();
    }
}
