/*
 * Initializes the MAX SDK with the serialized key during Awake. Once the SDK reports it is ready,
 * it loads a rewarded ad and can open the mediation debugger.
 */
using UnityEngine;
using Zenject;

namespace Lonely.AdsManager
{
    public class MaxInit : MonoBehaviour
    {
        [SerializeField] private string _SDKKey = "YOUR_MAX_SDK_KEY";
        [SerializeField] private bool _showMediationDebugger = false;
        [Inject] private RewardsInit _rewardsInit = default;

        private void Awake()
        {
            // The handler is subscribed before InitializeSdk is called, so the initialization
            // callback cannot be missed.
            MaxSdkCallbacks.OnSdkInitializedEvent += (MaxSdkBase.SdkConfiguration sdkConfiguration) =>
            {
                _rewardsInit.LoadRewardedAd();

                if (_showMediationDebugger)
                {
                    // Show the MAX Mediation Debugger
                    MaxSdk.ShowMediationDebugger();
                }
            };

            MaxSdk.SetSdkKey(_SDKKey);
            MaxSdk.InitializeSdk();
        }
    }
}
