// Stand-in for Lofelt's Nice Vibrations (Lofelt.NiceVibrations): no device haptics.
namespace Lofelt.NiceVibrations
{
    public static class HapticPatterns
    {
        public enum PresetType { Success, LightImpact, MediumImpact }

        public static void PlayPreset(PresetType presetType) { }
    }
}
