/*
 * Checks buying, persisting and showing enclosures. The tests use taps, direct calls and a
 * restart, and watch the wallet, the EnclosureBought event, model visibility, the info panel and
 * the screen output. The buy test works out the enclosure price as 10, from 25 falling to 15.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EnclosureTests
    {
        [Fact]
        public void TappingTheBuyButtonPaysActivatesAndRaisesEnclosureBought()
        {
            ZooScene scene = Run.NewGame();
            Run.Commands(scene, "wait 1");
            // Load sets the balance to an exact value, unlike Replenish in the other tests, which
            // adds to it.
            scene.Wallet.Load(25);
            Enclosure bought = null;
            scene.EnclosuresManager.EnclosureBought += x => bought = x;

            string output = Run.Commands(scene, "tap Buy Enclosure 1", "wait 1");
            // One second after buying, the unlocked model is already active but still below
            // ground, so it rises into place. The output from the next second is added on so that
            // the balance text can be checked on the final screen.
            Transform rising = scene.Enclosures[0].transform.Find("Unlocked Model");
            Assert.True(rising.gameObject.activeSelf && rising.position.y < 0f);
            output += Run.Commands(scene, "wait 1");

            Enclosure enclosure = scene.Enclosures[0];
            Assert.Equal(15, scene.Wallet.Balance);
            Assert.Contains("Balance: 15", output);
            Assert.True(enclosure.Buyable.IsPurchased);
            Assert.True(enclosure.gameObject.activeSelf);
            Assert.Same(enclosure, bought);
            Assert.Single(scene.EnclosuresManager.PurchasedEnclosures);
            // Buying the enclosure swaps the closed model for the unlocked one.
            Assert.False(enclosure.transform.Find("Closed Model").gameObject.activeSelf);
            Assert.True(enclosure.transform.Find("Unlocked Model").gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void WithTooLittleMoneyNothingChanges()
        {
            ZooScene scene = Run.NewGame();
            Run.Commands(scene, "wait 1");
            // Nine is one short of the price of 10, so the buy tap must leave everything as it
            // was.
            scene.Wallet.Load(9);
            bool raised = false;
            scene.EnclosuresManager.EnclosureBought += _ => raised = true;

            Run.Commands(scene, "tap Buy Enclosure 1", "wait 1");

            Assert.Equal(9, scene.Wallet.Balance);
            Assert.False(scene.Enclosures[0].Buyable.IsPurchased);
            Assert.False(scene.Enclosures[0].gameObject.activeSelf);
            Assert.False(raised);
        }

        [Fact]
        public void ABoughtEnclosureAndItsSatietySurviveARestart()
        {
            ZooScene scene = Run.NewGame();
            // In a new game no enclosure is bought.
            Assert.All(scene.Enclosures, x => Assert.False(x.Buyable.IsPurchased));
            scene.Wallet.Replenish(100);
            Run.Commands(scene, "tap Buy Enclosure 2", "wait 1");
            // ChangeSatiety sets the value rather than adding to it, as FoodTests shows, so 40 is
            // the exact value expected back after the restart.
            scene.Enclosures[1].ChangeSatiety(40f);

            scene = Run.Restart();
            Run.Commands(scene, "wait 1");

            Assert.False(scene.Enclosures[0].Buyable.IsPurchased);
            Assert.True(scene.Enclosures[1].Buyable.IsPurchased);
            Assert.True(scene.Enclosures[1].gameObject.activeSelf);
            Assert.Equal(40f, scene.Enclosures[1].Satiety);
        }

        [Fact]
        public void ThePanelAndTheMarkerShowTheSatietyWhileThePlayerIsNear()
        {
            ZooScene scene = Run.NewGame();
            Run.Commands(scene, "wait 1");
            scene.Enclosures[0].Purchase();
            scene.Enclosures[0].ChangeSatiety(60f);
            // Captures the output while the player is still away, to show the marker is not
            // printed then.
            string far = Run.Commands(scene, "wait 1");
            scene.Player.transform.position = scene.Enclosures[0].transform.Find("Feeding Area").position;

            string output = Run.Commands(scene, "wait 1");

            Assert.True(scene.EnclosureInfoPanels[0].gameObject.activeSelf);
            Assert.Contains("Satiety: 60", output);
            // Satiety 60 out of 100 gives a fill of 0.6, compared to three decimal places.
            Assert.Equal(0.6f, scene.EnclosureInfoPanels[0].transform.Find("Satiety Bar").GetComponent<Image>().fillAmount, 3);
            Assert.DoesNotContain("Enclosure 1 Marker", far);
            Assert.Contains("Enclosure 1 Marker: [Meat]", output);

            // Moving the player back to the origin, away from the feeding area, hides the panel
            // again.
            scene.Player.transform.position = Vector3.zero;
            Run.Commands(scene, "wait 1");
            Assert.False(scene.EnclosureInfoPanels[0].gameObject.activeSelf);
        }
    }
}
