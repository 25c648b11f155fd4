/*
 * Checks visitor behaviour in a park where enclosure 1 has been bought and a raptor loaded
 * directly into its dino holder. It covers the spawn target per bought enclosure, one visitor's
 * trip from paying at the entrance to leaving by the exit with money dropped near the view points,
 * the saved visitor record, and when VIP visitors appear. Listeners on VisitersAmountChanged
 * record counts as they change, so peaks and the order of events can be asserted after long waits.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class VisitorTests
    {
        /// <summary>Enclosure 1 bought with its button, one raptor in it.</summary>
        private static ZooScene ParkWithADino()
        {
            ZooScene scene = Run.NewGame();
            scene.Wallet.Replenish(10);
            Run.Commands(scene, "tap Buy Enclosure 1");
            // The raptor goes into the holder through Load, without buying or hatching an egg.
            scene.Enclosures[0].DinoHolder.Load(new[] { new JsonDinos("Raptor", 1) });
            return scene;
        }

        [Fact]
        public void VisitorsSpawnUpToTheTargetAndNoFurther()
        {
            ZooScene scene = ParkWithADino();
            int most = 0;
            // Keeps the highest count ever reached, so a brief spawn past the target would still
            // fail the test.
            scene.VisitorsSpawner.VisitersAmountChanged.AddListener(() => most = System.Math.Max(most, scene.VisitorsSpawner.VisitersAmount));

            string output = Run.Commands(scene, "wait 20");

            // The target is 3 for each bought enclosure.
            Assert.Equal(3, scene.VisitorsSpawner.TargetVisitersAmount);
            Assert.Equal(3, most);
            Assert.Equal(3, scene.VisitorsPool.UnitAmount);
            Assert.Contains("Visitors: 3 | 3 + 0", output);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AVisitorPaysAtTheEntranceWatchesDropsMoneyAndLeavesByTheExit()
        {
            ZooScene scene = ParkWithADino();
            Run.Commands(scene, "wait 3");
            // Spawning stops after the first visitors, so the one picked here is followed to the
            // end. The true argument lets First also find inactive visitors.
            scene.VisitorsSpawner.StopSpawning();
            Visiter visitor = scene.VisitorsPool.GetComponentsInChildren<Visiter>(true).First();
            Run.Commands(scene, "wait 20");
            // The entrance payment goes onto the money stack, giving 5 after the wait.
            Assert.Equal(5, scene.MoneyStack.AllMoneyAmount);
            Assert.True(visitor.gameObject.activeSelf);

            string output = Run.Commands(scene, "wait 80");

            Vector3 watched = scene.Enclosures[0].transform.Find("View Points").position;
            // Money dropped while watching is a wad not held by the stack, lying within 5 units of
            // the view points and worth 1 to 3.
            Assert.Contains(Object.FindObjectsOfType<WadOfMoney>(), x => !scene.MoneyStack.WadOfMonies.Contains(x)
                && Vector3.Distance(x.transform.position, watched) < 5f && x.MoneyAmount >= 1 && x.MoneyAmount <= 3);
            Assert.False(visitor.gameObject.activeSelf);
            // The finished visitor is deactivated rather than destroyed, and it stays within 3.1
            // units of the exit point.
            Assert.True(Vector3.Distance(visitor.transform.position, scene.VisitorsExitPoint.position) <= 3.1f);
            Assert.Equal(0, scene.VisitorsSpawner.VisitersAmount);
            Assert.Contains("Visitors: 0 | 3", output);
            // The departing visitor gives its view point back, so a free point can be found again.
            Assert.True(scene.Enclosures[0].ViewPoints.GetFreePoint() != null);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheRecordSurvivesAQuitAndANewStart()
        {
            ZooScene scene = ParkWithADino();
            Run.Commands(scene, "wait 10");
            Assert.Equal(3, scene.VisitorsRecord.Record);

            scene = Run.Restart();

            Assert.Equal(3, scene.VisitorsRecord.Record);
        }

        [Fact]
        public void NoVipBelowTheMoodThreshold()
        {
            ZooScene scene = ParkWithADino();
            // With a VIP chance of 1, only the mood threshold can stop VIPs from spawning.
            scene.Shared<UpgradableValue>("VIP Chance").SetValue(1f);

            Run.Commands(scene, "wait 10");
            Assert.Equal(0, scene.VipVisitorsPool.UnitAmount);

            scene.Wallet.Replenish(50);
            Run.Commands(scene, "tap Buy Enclosure 2");
            scene.Enclosures[0].ChangeSatiety(100f);
            scene.Enclosures[1].ChangeSatiety(100f);
            Run.Commands(scene, "wait 15");
            // With both enclosures fed to 100, the mood reaches index 2 and VIPs start to appear.
            Assert.Equal(2, scene.MoodController.CurrentMoodIndex);
            Assert.True(scene.VipVisitorsPool.UnitAmount > 0);
        }

        [Fact]
        public void AnotherVipComesOnceTheVipsInTheParkHaveLeft()
        {
            ZooScene scene = ParkWithADino();
            scene.Shared<UpgradableValue>("VIP Chance").SetValue(0.34f);
            scene.Enclosures[0].ChangeSatiety(100f);
            var vips = new System.Collections.Generic.List<int>();
            scene.VisitorsSpawner.VisitersAmountChanged.AddListener(() => vips.Add(scene.VipVisitorsPool.UnitAmount));

            Run.Commands(scene, "wait 300");

            // One VIP at a time (3 visitors times 0.34): it comes, leaves, and another comes.
            int left = vips.IndexOf(0, vips.IndexOf(1) + 1);
            // The first 0 after the first 1 marks the VIP leaving. A later 1 shows that a new VIP
            // came, and the maximum of 1 shows that VIPs never overlapped.
            Assert.Equal(1, vips.Max());
            Assert.True(left > 0 && vips.LastIndexOf(1) > left);
        }

        [Fact]
        public void TheTargetFollowsTheBoughtEnclosures()
        {
            ZooScene scene = Run.NewGame();
            // The target is 0 before any enclosure is bought, then rises by 3 with each purchase.
            Assert.Equal(0, scene.VisitorsSpawner.TargetVisitersAmount);
            scene.Wallet.Replenish(60);

            Run.Commands(scene, "tap Buy Enclosure 1");
            Assert.Equal(3, scene.VisitorsSpawner.TargetVisitersAmount);

            Run.Commands(scene, "tap Buy Enclosure 2");
            Assert.Equal(6, scene.VisitorsSpawner.TargetVisitersAmount);
        }
    }
}
