/*
 * Plays the tutorial from a new game step by step. It checks the pointer and marker, the
 * tutorial_step lines written to EngineHost.Log, the shop tab blocks that lift as money arrives,
 * and that completion persists across Run.Restart. A second test checks that the starting 30 is
 * granted only on the first start and is then saved like any other balance.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void ANewPlayerIsLedStepByStepAndTheEndIsSaved()
        {
            ZooScene scene = Run.NewGame();
            var log = new StringWriter();
            // EngineHost.Log is static. It is captured here so steps can be matched by text, and
            // reset to TextWriter.Null at the end so later tests do not write into this writer.
            EngineHost.Log = log;

            string output = Run.Commands(scene, "wait 1");
            Assert.True(scene.TutorialPointer.gameObject.activeSelf);
            Assert.Contains("Tutorial Marker Hint: Buy the first enclosure", output);
            Assert.True(scene.Wallet.Balance >= 30);

            Run.Commands(scene, "tap Buy Enclosure 1", "wait 1");
            Assert.False(scene.TutorialPointer.gameObject.activeSelf);
            Assert.Contains("tutorial_step first_enclosure", log.ToString());

            // Feeding the first enclosure and adding 200 lets the second enclosure be bought
            // without playing that stretch of the game.
            scene.Enclosures[0].ChangeSatiety(50f);
            scene.Wallet.Replenish(200);
            Run.Commands(scene, "wait 1", "tap Buy Enclosure 2", "wait 1");
            Assert.Contains("tutorial_step second_enclosure", log.ToString());
            Assert.True(scene.TutorialPointer.gameObject.activeSelf);

            Run.Commands(scene, "tap Shops", "tap Eggs Tab", "tap Buy Raptor Egg", "wait 2");
            Assert.Contains("tutorial_step first_egg", log.ToString());
            Assert.True(scene.StackMarker.gameObject.activeSelf);

            // Load(0) sets the balance to zero outright, where Replenish only adds. Moving the
            // player onto the pick-up zone then completes the stack_money step.
            scene.Wallet.Load(0);
            Run.Commands(scene, "wait 15");
            scene.Player.transform.position = scene.MoneyStackPickZone.transform.position;
            Run.Commands(scene, "wait 5");
            Assert.Contains("tutorial_step stack_money", log.ToString());
            Assert.True(scene.Tutorial.IsTutorialCompleted);
            Assert.True(scene.AssistantsTabBlock.activeSelf);
            // Each Replenish followed by a wait lifts one block: the assistants block after 30
            // more, and the hybrids block after a further 70.
            scene.Wallet.Replenish(30);
            Run.Commands(scene, "wait 1");
            Assert.False(scene.AssistantsTabBlock.activeSelf);
            Assert.True(scene.HybridsTabBlock.activeSelf);
            scene.Wallet.Replenish(70);
            Run.Commands(scene, "wait 1");
            Assert.False(scene.HybridsTabBlock.activeSelf);
            Assert.Empty(EngineHost.Errors);
            EngineHost.Log = TextWriter.Null;

            // The finished tutorial is saved, so after the restart the pointer, the marker and the
            // assistants block all stay hidden.
            scene = Run.Restart();
            Run.Commands(scene, "wait 1");
            Assert.False(scene.TutorialPointer.gameObject.activeSelf);
            Assert.False(scene.TutorialMarker.gameObject.activeSelf);
            Assert.False(scene.AssistantsTabBlock.activeSelf);
        }

        [Fact]
        public void TheStartingMoneyComesOnTheFirstStartOnly()
        {
            ZooScene scene = Run.NewGame();
            Assert.Contains("Balance: 30", Run.Commands(scene, "wait 1"));

            scene = Run.Restart();
            // The first restart still shows 30. This is the saved balance, and no second grant is
            // added on top.
            Assert.Contains("Balance: 30", Run.Commands(scene, "wait 1"));
            Run.Commands(scene, "tap Buy Enclosure 1", "wait 1");

            scene = Run.Restart();
            // Buying enclosure 1 took 30 down to 20. That saved 20 comes back after the restart,
            // and the tutorial is still not complete.
            Assert.Contains("Balance: 20", Run.Commands(scene, "wait 1"));
            Assert.False(scene.Tutorial.IsTutorialCompleted);
        }
    }
}
