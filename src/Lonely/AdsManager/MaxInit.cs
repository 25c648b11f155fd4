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
            // The handler is only registered; nothing in this class starts SDK initialization, so
            // it runs only if init happens elsewhere.
            MaxSdkCallbacks.OnSdkInitializedEvent += (MaxSdkBase.SdkConfiguration sdkConfiguration) =>
            {
                if (_showMediationDebugger)
                {
                    // Show the MAX Mediation Debugger
                    MaxSdk.ShowMediationDebugger();
                }
            };
        }
    }
}
