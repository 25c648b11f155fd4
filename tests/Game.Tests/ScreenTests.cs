using Example;
using Facebook.Unity;
using Lofelt.NiceVibrations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void TheVibrationButtonFlipsTheSettingAndARestartKeepsIt()
        {
            ZooScene scene = Run.NewGame();
            Assert.True(VibrationController.IsEnabled);
            Assert.Contains("Vibration: [Vibration On]", Run.Commands(scene, "wait 0.1"));

            Assert.Contains("Vibration: [Vibration Off]", Run.Commands(scene, "tap Vibration"));
            Assert.False(VibrationController.IsEnabled);

            scene = Run.Restart();
            Assert.False(VibrationController.IsEnabled);
            Assert.Contains("Vibration: [Vibration Off]", Run.Commands(scene, "wait 0.1"));
            Assert.Contains("Vibration: [Vibration On]", Run.Commands(scene, "tap Vibration"));
        }

        [Fact]
        public void AHapticWithinTheBufferOrWhileDisabledIsSkipped()
        {
            Run.NewGame();
            VibrationController.PlayLight();
            VibrationController.PlayMedium();
            Assert.Equal(1, HapticController.PlayCount);
            Assert.Equal(HapticPatterns.PresetType.LightImpact, HapticController.LastPlayed);

            EngineHost.Step(0.1f);
            VibrationController.PlayMedium();
            Assert.Equal(2, HapticController.PlayCount);

            VibrationController.Toggle();
            EngineHost.Step(0.1f);
            VibrationController.PlayLight();
            Assert.Equal(2, HapticController.PlayCount);
        }

        [Fact]
        public void TheStartInitialisesFacebookFitsTheSafeAreaAndActivatesOnResume()
        {
            ZooScene scene = Run.NewGame();
            Assert.True(FB.IsInitialized);
            Assert.Equal(1, FB.ActivateAppCount);
            RectTransform area = (RectTransform)scene.SafeArea.transform;
            Assert.Equal((Vector2.zero, Vector2.one), (area.anchorMin, area.anchorMax));

            Run.Commands(scene, "pause", "resume");
            Assert.Equal(2, FB.ActivateAppCount);
        }
    }
}
