// Stand-in for AppLovin MAX's Unity plugin (MaxSdk, MaxSdkBase, MaxSdkCallbacks): no real ads; initialisation and rewarded ads report through the callbacks at once.
using System;
using System.Collections.Generic;

public class MaxSdkBase
{
    public class SdkConfiguration
    {
    }

    public class AdInfo
    {
    }

    public class Reward
    {
    }

    public class ErrorInfo
    {
    }
}

public class MaxSdk : MaxSdkBase
{
    static readonly HashSet<string> LoadedRewarded = new HashSet<string>();

    public static string SdkKey { get; private set; }
    public static bool IsInitialized { get; private set; }
    public static bool MediationDebuggerShown { get; private set; }
    public static int RewardedShownCount { get; private set; }

    static MaxSdk() => UnityEngine.EngineHost.ResetHooks += () =>
    {
        LoadedRewarded.Clear();
        SdkKey = null;
        IsInitialized = MediationDebuggerShown = false;
        RewardedShownCount = 0;
    };

    public static void SetSdkKey(string sdkKey) => SdkKey = sdkKey;

    public static void InitializeSdk()
    {
        IsInitialized = true;
        MaxSdkCallbacks.OnSdkInitializedEvent?.Invoke(new SdkConfiguration());
    }

    public static void ShowMediationDebugger() => MediationDebuggerShown = true;

    public static void LoadRewardedAd(string adUnitIdentifier)
    {
        LoadedRewarded.Add(adUnitIdentifier);
        MaxSdkCallbacks.Rewarded.OnAdLoadedEvent?.Invoke(adUnitIdentifier, Info(adUnitIdentifier));
    }

    public static bool IsRewardedAdReady(string adUnitIdentifier) => LoadedRewarded.Contains(adUnitIdentifier);

    public static void ShowRewardedAd(string adUnitIdentifier, string placement = null)
    {
        if (!LoadedRewarded.Remove(adUnitIdentifier))
        {
            MaxSdkCallbacks.Rewarded.OnAdDisplayFailedEvent?.Invoke(adUnitIdentifier, new ErrorInfo(), Info(adUnitIdentifier));
            return;
        }
        RewardedShownCount++;
        var info = Info(adUnitIdentifier);
        MaxSdkCallbacks.Rewarded.OnAdDisplayedEvent?.Invoke(adUnitIdentifier, info);
        MaxSdkCallbacks.Rewarded.OnAdReceivedRewardEvent?.Invoke(adUnitIdentifier, new Reward(), info);
        MaxSdkCallbacks.Rewarded.OnAdHiddenEvent?.Invoke(adUnitIdentifier, info);
    }

    static AdInfo Info(string adUnitIdentifier) => new AdInfo();
}

public static class MaxSdkCallbacks
{
    public static Action<MaxSdkBase.SdkConfiguration> OnSdkInitializedEvent;

    static MaxSdkCallbacks() => UnityEngine.EngineHost.ResetHooks += () => OnSdkInitializedEvent = null;

    public static class Rewarded
    {
        public static Action<string, MaxSdkBase.AdInfo> OnAdLoadedEvent, OnAdDisplayedEvent, OnAdHiddenEvent;
        public static Action<string, MaxSdkBase.ErrorInfo, MaxSdkBase.AdInfo> OnAdDisplayFailedEvent;
        public static Action<string, MaxSdkBase.Reward, MaxSdkBase.AdInfo> OnAdReceivedRewardEvent;

        static Rewarded() => UnityEngine.EngineHost.ResetHooks += () =>
        {
            OnAdLoadedEvent = OnAdDisplayedEvent = OnAdHiddenEvent = null;
            OnAdDisplayFailedEvent = null;
            OnAdReceivedRewardEvent = null;
        };
    }
}
