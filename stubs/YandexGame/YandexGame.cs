// Stand-in for the PluginYG Yandex Games SDK (YG): no browser platform; holds environment data and counts save requests.
using System;

namespace YG
{
    [Serializable]
    public class EnvironmentData
    {
        public string reffer = "";
    }

    public static class YandexGame
    {
        public static EnvironmentData EnvironmentData = new EnvironmentData();
        public static int SaveProgressCount { get; private set; }

        static YandexGame() => UnityEngine.EngineHost.ResetHooks += () => { EnvironmentData = new EnvironmentData(); SaveProgressCount = 0; };

        public static void SaveProgress() => SaveProgressCount++;
    }
}
