// Stand-in for Lofelt's Nice Vibrations (Lofelt.NiceVibrations): no device haptics; records the last haptic asked for and how many were asked.
namespace Lofelt.NiceVibrations
{
    public static class HapticPatterns
    {
        public enum PresetType { Success, LightImpact, MediumImpact }

        public static void PlayPreset(PresetType presetType) => HapticController.Record(presetType);
    }

    public static class HapticController
    {
        public static HapticPatterns.PresetType? LastPlayed { get; private set; }
        public static int PlayCount { get; private set; }

        static HapticController() => UnityEngine.EngineHost.ResetHooks += () => { LastPlayed = null; PlayCount = 0; };

        internal static void Record(HapticPatterns.PresetType presetType)
        {
            LastPlayed = presetType;
            PlayCount++;
        }
    }
}
