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
}

public class MaxSdk : MaxSdkBase
{
    static readonly HashSet<string> LoadedRewarded = new HashSet<string>();

    static MaxSdk() => UnityEngine.EngineHost.ResetHooks += () => LoadedRewarded.Clear();

    public static void SetSdkKey(string sdkKey) { }

    public static void InitializeSdk()
    {
        MaxSdkCallbacks.OnSdkInitializedEvent?.Invoke(new SdkConfiguration());
    }

    public static void ShowMediationDebugger() { }

    public static void LoadRewardedAd(string adUnitIdentifier)
    {
        LoadedRewarded.Add(adUnitIdentifier);
    }

    public static void ShowRewardedAd(string adUnitIdentifier, string placement = null)
    {
        if (!LoadedRewarded.Remove(adUnitIdentifier)) return;
        var info = Info(adUnitIdentifier);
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
        public static Action<string, MaxSdkBase.AdInfo> OnAdHiddenEvent;
        public static Action<string, MaxSdkBase.Reward, MaxSdkBase.AdInfo> OnAdReceivedRewardEvent;

        static Rewarded() => UnityEngine.EngineHost.ResetHooks += () =>
        {
            OnAdHiddenEvent = null;
            OnAdReceivedRewardEvent = null;
        };
    }
}
