/*
 * Checks two screen behaviours on a game from Run.NewGame. The vibration button flips both its
 * label and the static VibrationController.IsEnabled, and that setting carries over Run.Restart.
 * The safe-area panel's anchors span the whole parent, from (0,0) to (1,1).
 */
using Example;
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
            // IsEnabled is static, so the saved setting is visible on the new scene before any
            // command has run on it.
            Assert.False(VibrationController.IsEnabled);
            Assert.Contains("Vibration: [Vibration Off]", Run.Commands(scene, "wait 0.1"));
            Assert.Contains("Vibration: [Vibration On]", Run.Commands(scene, "tap Vibration"));
        }

        [Fact]
        public void TheSafeAreaPanelFitsTheScreensSafeArea()
        {
            ZooScene scene = Run.NewGame();

            RectTransform area = (RectTransform)scene.SafeArea.transform;
            Assert.Equal((Vector2.zero, new Vector2(1f, 1f)), (area.anchorMin, area.anchorMax));
        }
    }
}
