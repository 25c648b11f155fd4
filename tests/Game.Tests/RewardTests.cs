/*
 * Checks the ad rewards once the player is past the tutorial: the satiety, visitors, super helper
 * and money stack offers. ActiveRewards saves the tutorial as completed and restarts, so the
 * offers are active from the start, and then buys the first pen. GrowDino buys a Raptor egg and
 * hatches it there. Watching an offer is a tap, and the reward is paid through the ads reward
 * callback, as the test that clears that callback shows.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RewardTests
    {
        /// <summary>A player past the tutorial (rewards on at start) who buys the first pen.</summary>
        private static ZooScene ActiveRewards(bool withDino = false)
        {
            // The new game comes first so that the PlayerPrefs flag is in place for the restart
            // that reads it.
            Run.NewGame();
            PlayerPrefs.SetInt("tutorial_completed", 1);
            ZooScene scene = Run.Restart();
            // Ten is exactly the price of the first enclosure.
            scene.Wallet.Replenish(10);
            Run.Commands(scene, "wait 1", "tap Buy Enclosure 1", "wait 1");
            if (withDino) GrowDino(scene);
            return scene;
        }

        private static void GrowDino(ZooScene scene)
        {
            // Twenty is exactly the price of the Raptor egg. The six-second wait after the drop
            // covers hatching.
            scene.Wallet.Replenish(20);
            Run.Commands(scene, "tap Shops", "tap Eggs Tab", "tap Buy Raptor Egg", "wait 2");
            scene.Player.transform.position = Object.FindObjectsOfType<Egg>().Single().transform.position;
            Run.Commands(scene, "wait 1");
            scene.Player.transform.position = scene.Enclosures[0].DinoHolder.DropPoint.position;
            Run.Commands(scene, "wait 6");
        }

        [Fact]
        public void TheSatietyOfferWatchedRefillsEveryEnclosureUpToItsFullSatietyAndOnlyThat()
        {
            ZooScene scene = ActiveRewards();
            scene.Wallet.Replenish(50);
            string offer = Run.Commands(scene, "tap Buy Enclosure 2", "wait 1");
            float satiety = scene.Enclosures[1].Satiety;
            int visitors = scene.VisitorsSpawner.VisitersAmount;
            // Enclosure 1 at 80 plus the reward of 50 would be 130, so it is expected to stop at
            // 100, while enclosure 2 gets the full +50.
            scene.Enclosures[0].ChangeSatiety(80f);

            string after = Run.Commands(scene, "tap Watch Satiety Ad");

            Assert.Contains("Satiety Reward: +50", offer);
            Assert.Contains("Satiety Tip: Feed every dino", offer);
            Assert.Equal(100f, scene.Enclosures[0].Satiety, 0);
            Assert.Equal(satiety + 50f, scene.Enclosures[1].Satiety, 0);
            Assert.DoesNotContain("Satiety Reward", after);
            // The satiety reward does not change the visitors or bring a super helper.
            Assert.Equal(visitors, scene.VisitorsSpawner.VisitersAmount);
            Assert.False(scene.SuperHelperSpawner.IsHelperSpawned);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void NoRewardIsAppliedWithoutTheAdsRewardCallback()
        {
            ZooScene scene = ActiveRewards();
            Run.Commands(scene, "wait 1");
            float satiety = scene.Enclosures[0].Satiety;
            // With the reward callback cleared, tapping still shows the offer but gives no
            // satiety.
            MaxSdkCallbacks.Rewarded.OnAdReceivedRewardEvent = null;

            string output = Run.Commands(scene, "tap Watch Satiety Ad");

            Assert.Equal(satiety, scene.Enclosures[0].Satiety, 0);
            Assert.Contains("Satiety Reward: +50", output);
        }

        [Fact]
        public void TheVisitorsOfferBringsVisitorsWhileTheCameraShowsThem()
        {
            ZooScene scene = ActiveRewards(withDino: true);
            string offer = Run.Commands(scene, "wait 4");
            int visitors = scene.VisitorsSpawner.VisitersAmount;

            Run.Commands(scene, "tap Watch Visitors Ad", "wait 2");

            Assert.Contains("Visitors Reward: +20", offer);
            // At least two more visitors arrive within two seconds, and the camera looks away from
            // the player until it returns four seconds later.
            Assert.True(scene.VisitorsSpawner.VisitersAmount >= visitors + 2);
            Assert.NotEqual(scene.Player.transform.position, scene.CameraFollow.FollowPos);
            Run.Commands(scene, "wait 4");
            Assert.Equal(scene.Player.transform.position, scene.CameraFollow.FollowPos);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheSuperHelperOfferSendsOneHelperThatCollectsAndFeedsUntilItsLifetimeEnds()
        {
            ZooScene scene = ActiveRewards(withDino: true);
            scene.Wallet.Replenish(50);
            Run.Commands(scene, "tap Buy Enclosure 2");
            string offer = "";
            // Waits in 5-second steps, up to 150 seconds in all, until the super helper offer
            // appears.
            for (int i = 0; i < 30 && !offer.Contains("Super Helper First Tip"); i++)
                offer = Run.Commands(scene, "wait 5");
            float satiety = scene.Enclosures[0].Satiety;
            Transform visitor = new GameObject("Visitor").transform;
            visitor.position = scene.MoneyHelperPoints[1].transform.position;
            // Drops two 5-unit wads at money point 1 for the super helper to collect.
            scene.MoneyDropper.Drop(visitor, 5);
            scene.MoneyDropper.Drop(visitor, 5);

            Run.Commands(scene, "tap Watch Super Helper Ad", "wait 10");

            Assert.Contains("Super Helper First Tip: Tap to call him!", offer);
            SuperHelper helper = Object.FindObjectsOfType<SuperHelper>().Single();
            Assert.True(helper.CollectedMoney > 0);
            Assert.True(scene.Enclosures[0].Satiety > satiety + 50f);
            Run.Commands(scene, "wait 65");
            // The super helper is gone within 75 seconds of the tap, and the spawner can bring one
            // again.
            Assert.Empty(Object.FindObjectsOfType<SuperHelper>());
            Assert.False(scene.SuperHelperSpawner.IsHelperSpawned);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AMoneyStackRewardWatchedPaysThePlayerAndFreesItsPoint()
        {
            ZooScene scene = ActiveRewards(withDino: true);
            Run.Commands(scene, "wait 12");
            MoneyStackReward stack = Object.FindObjectsOfType<MoneyStackReward>().Single();
            int balance = scene.Wallet.Balance;

            // Stands 2.5 units in front of the stack to get the offer, then steps onto the stack
            // to collect it.
            scene.Player.transform.position = stack.transform.position + new Vector3(0f, 0f, -2.5f);
            string offer = Run.Commands(scene, "wait 1", "tap Watch Money Stack Ad", "wait 1");
            scene.Player.transform.position = stack.transform.position;
            Run.Commands(scene, "wait 3");

            Assert.Contains("Money Stack Reward: +20", offer);
            Assert.Equal(balance + 20, scene.Wallet.Balance);
            // Unity's overloaded == treats the collected, destroyed stack as null.
            Assert.True(stack == null);
            scene.MoneyStackRewardSpawner.Spawn();
            // The next spawn uses the first point again, which shows the collected stack freed it.
            Assert.Equal(scene.MoneyStackRewardPoints.GetChild(0).position, Object.FindObjectsOfType<MoneyStackReward>().Single().transform.position);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void MoneyStacksStayWithinWhatTheDinosAllowAndAreKeptAcrossARestart()
        {
            ZooScene scene = ActiveRewards();
            // With no dino in the park, spawning makes no money stack.
            scene.MoneyStackRewardSpawner.Spawn();
            Assert.Empty(Object.FindObjectsOfType<MoneyStackReward>());

            GrowDino(scene);
            scene.MoneyStackRewardSpawner.Spawn();
            // With one dino, two spawn calls still leave a single stack.
            scene.MoneyStackRewardSpawner.Spawn();
            Vector3 point = Object.FindObjectsOfType<MoneyStackReward>().Single().transform.position;

            Run.Commands(Run.Restart(), "wait 1");
            // After the restart the stack comes back at the same position.
            Assert.Equal(point, Object.FindObjectsOfType<MoneyStackReward>().Single().transform.position);
        }
    }
}
