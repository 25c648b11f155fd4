/*
 * Checks the food and money helpers that upgrades bring in. The scene's shared upgrade values are
 * set directly (FoodHelpersAmount, MoneyHelpersAmount and a speed upgrade), and the test then
 * looks at helper counts, their NavMeshAgent speed, where they stand and what they carry. DropWads
 * puts 5-unit wads at the money helper points for the money helpers to collect. GameWithPen gives
 * one bought enclosure, with or without a dino.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    public class HelperTests
    {
        private static ZooScene GameWithPen(bool withDino)
        {
            ZooScene scene = Run.NewGame();
            Enclosure enclosure = scene.Enclosures[0];
            enclosure.Purchase();
            if (withDino) AddDino(enclosure);
            return scene;
        }

        private static void AddDino(Enclosure enclosure)
            => enclosure.DinoHolder.Load(new[] { new JsonDinos(enclosure.DinoHolder.MainDinoInfos[0].DinoType.name, 1) });

        /// <summary>
        /// The point index is 1 - i % points. With the default of one point, every wad goes to
        /// point 1. With two points the wads alternate between points 1 and 0. The x offset i - 1.5
        /// spreads four wads at -1.5, -0.5, 0.5 and 1.5 around the point.
        /// </summary>
        private static void DropWads(ZooScene scene, int amount, int points = 1)
        {
            for (int i = 0; i < amount; i++)
            {
                WadOfMoney wad = scene.WadOfMoneyPool.GetObject();
                wad.Init(5);
                wad.transform.position = scene.MoneyHelperPoints[1 - i % points].transform.position + new Vector3(i - 1.5f, 0f, 0f);
            }
        }

        [Fact]
        public void AHiredFoodHelperFeedsAPenWithADinoWithNoPlayerInput()
        {
            ZooScene scene = GameWithPen(true);
            scene.FoodHelpersAmount.SetValue(1f);
            Run.Commands(scene, "wait 16");

            Assert.Single(Object.FindObjectsOfType<FoodHelper>());
            // Satiety rises above 10 while the player's own stack stays empty, so the feeding came
            // from the helper.
            Assert.True(scene.Enclosures[0].Satiety > 10f);
            Assert.Equal(0, scene.PlayerFoodStacker.FoodAmount(FoodType.Meat));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void HiredMoneyHelpersBringTheWadsOfAMoneyPointToTheStackForThePlayer()
        {
            ZooScene scene = Run.NewGame();
            Run.Commands(scene, "wait 1");
            DropWads(scene, 4);
            scene.MoneyHelpersAmount.SetValue(1f);
            Run.Commands(scene, "wait 12");

            // An upgrade value of 1 brings three money helpers.
            Assert.Equal(3, Object.FindObjectsOfType<MoneyHelper>().Length);
            Assert.Equal(4, scene.MoneyStack.WadOfMonies.Count);
            Assert.True(scene.MoneyHelperPoints[1].IsFree);

            int balance = scene.Wallet.Balance;
            scene.Player.transform.position = scene.MoneyStackPickZone.transform.position;
            Run.Commands(scene, "wait 3");
            // Four wads of 5 each add 20 to the wallet once the player reaches the pick zone.
            Assert.Equal(balance + 20, scene.Wallet.Balance);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void MoneyHelpersWalkAtTheBoughtSpeed()
        {
            ZooScene scene = Run.NewGame();
            scene.MoneyHelpersAmount.SetValue(1f);
            scene.Shared<UpgradableValue>("Money Helper Speed").SetValue(1f);
            Run.Commands(scene, "wait 1");
            DropWads(scene, 4);
            Run.Commands(scene, "wait 1.5");

            // With the speed upgrade at 1, every money helper's agent moves at 4.5, within 0.05.
            Assert.All(Object.FindObjectsOfType<MoneyHelper>(), x => Assert.Equal(4.5f, x.GetComponent<NavMeshAgent>().speed, 0.05f));
        }

        [Fact]
        public void FoodHelpersNeverOutnumberTheBoughtPens()
        {
            ZooScene scene = GameWithPen(false);
            // Asks for three food helpers, but only one enclosure is bought, so only one helper
            // appears.
            scene.FoodHelpersAmount.SetValue(3f);
            Run.Commands(scene, "wait 1");
            Assert.Single(Object.FindObjectsOfType<FoodHelper>());

            scene.Wallet.Replenish(50);
            Run.Commands(scene, "tap Buy Enclosure 2", "wait 1");
            Assert.Equal(2, Object.FindObjectsOfType<FoodHelper>().Length);
        }

        [Fact]
        public void AFullBackpackTakesNoMoreWads()
        {
            ZooScene scene = Run.NewGame();
            scene.MoneyHelpersAmount.SetValue(1f);
            Run.Commands(scene, "wait 1");
            MoneyHelper[] helpers = Object.FindObjectsOfType<MoneyHelper>();
            // Fills every helper by calling Collect directly until it reports full.
            foreach (MoneyHelper helper in helpers)
                while (!helper.IsFullyCollected)
                {
                    WadOfMoney carried = scene.WadOfMoneyPool.GetObject();
                    carried.Init(5);
                    helper.Collect(carried);
                }

            WadOfMoney wad = scene.WadOfMoneyPool.GetObject();
            wad.Init(5);
            wad.transform.position = helpers[0].transform.position;
            Run.Commands(scene, "wait 0.2");

            // Each helper holds exactly its capacity, and the wad placed on top of the first
            // helper is neither picked up nor deactivated.
            Assert.All(helpers, x => Assert.Equal(x.Capacity, x.CollectedMoney));
            Assert.False(wad.IsPicked);
            Assert.True(wad.gameObject.activeSelf);
        }

        [Fact]
        public void AFoodHelperWithNoTargetStandsAtAFreePointUntilOneAppears()
        {
            ZooScene scene = Run.NewGame();
            // The second enclosure is bought without a dino, so the food helper has nothing to
            // feed and waits at stand point 0.
            scene.Enclosures[1].Purchase();
            scene.FoodHelpersAmount.SetValue(1f);
            Run.Commands(scene, "wait 6");

            FoodHelper helper = Object.FindObjectsOfType<FoodHelper>().Single();
            StandPoint stand = scene.HelperStandPoints.GetPoint(0);
            Assert.False(stand.IsFree);
            Assert.True(Vector3.Distance(helper.transform.position, stand.Point.position) < 0.2f);

            AddDino(scene.Enclosures[1]);
            Run.Commands(scene, "wait 2");
            // Once a dino appears the helper leaves the stand point, ending more than one unit
            // away.
            Assert.True(Vector3.Distance(helper.transform.position, stand.Point.position) > 1f);
        }

    }
}
