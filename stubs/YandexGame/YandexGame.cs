// Stand-in for the PluginYG Yandex Games SDK (YG): no browser platform; holds environment data.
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

        static YandexGame() => UnityEngine.EngineHost.ResetHooks += () => EnvironmentData = new EnvironmentData();

        public static void SaveProgress() { }
    }
}
