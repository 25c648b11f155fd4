/*
 * Checks food from the container to the dinos. The player's stacker fills at a food container,
 * feeding an enclosure empties it and raises satiety, and satiety drives the number of food piles,
 * the enclosure's model level and the park mood. StackedGame gives a full meat stack. Piles counts
 * FoodInfo components under an enclosure, and Level finds which of the unlocked model's children
 * is active. The satiety test calls ChangeSatiety one value after another, so it also shows that
 * ChangeSatiety sets satiety rather than adding to it.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FoodTests
    {
        /// <summary>
        /// Ten seconds standing at the first container is enough to fill the player's stack to
        /// capacity.
        /// </summary>
        private static ZooScene StackedGame()
        {
            ZooScene scene = Run.NewGame();
            scene.Player.transform.position = scene.FoodContainers[0].StandPoint.position;
            Run.Commands(scene, "wait 10");
            return scene;
        }

        [Fact]
        public void ThePlayerInAContainersAreaStacksItsFoodUpToTheCapacity()
        {
            ZooScene scene = StackedGame();
            string output = Run.Commands(scene, "wait 1");

            PlayerFoodStacker stacker = scene.PlayerFoodStacker;
            Assert.Equal(stacker.MaxStackCapacity, stacker.FoodAmount(FoodType.Meat));
            // The capacity is split evenly between the two stacks, for example a capacity of 10
            // gives 5 and 5.
            Assert.Equal((stacker.MaxStackCapacity / 2, stacker.MaxStackCapacity / 2), (stacker.PrimaryStack.Count, stacker.SecondaryStack.Count));
            Assert.All(stacker.SecondaryStack, x => Assert.Equal("Food Stack 2", x.transform.parent.name));
            Assert.All(stacker.ActiveFoods, x => Assert.Equal(FoodType.Meat, x.Type));
            Assert.Contains($"Meat Count: {stacker.MaxStackCapacity}", output);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ThePlayerInABoughtEnclosuresAreaFeedsIt()
        {
            ZooScene scene = StackedGame();
            Enclosure enclosure = scene.Enclosures[0];
            enclosure.Purchase();
            AddDino(enclosure);
            scene.Player.transform.position = enclosure.transform.Find("Feeding Area").position;

            string output = Run.Commands(scene, "wait 3");

            Assert.Equal(0, scene.PlayerFoodStacker.FoodAmount(FoodType.Meat));
            // After three seconds in the feeding area the whole stack has been thrown, so throwing
            // has stopped.
            Assert.False(enclosure.IsThrowing);
            Assert.True(enclosure.Satiety > 20f);
            Assert.True(Piles(scene, 0) >= 1);
            Assert.Contains($"Satiety: {Mathf.RoundToInt(enclosure.Satiety)}", output);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheMoodFollowsTheAverageSatietyOfTheBoughtEnclosures()
        {
            ZooScene scene = Run.NewGame();
            scene.Enclosures[0].Purchase();
            scene.Enclosures[1].Purchase();
            Run.Commands(scene, "wait 1");
            Assert.Equal(0, scene.MoodController.CurrentMoodIndex);

            scene.Enclosures[0].ChangeSatiety(100f);
            scene.Enclosures[1].ChangeSatiety(50f);
            string output = Run.Commands(scene, "wait 2");

            // The average is kept as a fraction, so (100 + 50) / 2 = 75 becomes 0.75 and is shown
            // as 75%.
            Assert.Equal(0.75f, scene.AverageSatietyCounter.Satiety);
            Assert.Equal(2, scene.MoodController.CurrentMoodIndex);
            Assert.Contains("Park Satiety: 75%", output);
        }

        [Fact]
        public void SatietyIsCappedAndPilesAndLevelFollowIt()
        {
            ZooScene scene = Run.NewGame();
            Enclosure enclosure = scene.Enclosures[0];
            enclosure.Purchase();
            Run.Commands(scene, "wait 1");

            enclosure.ChangeSatiety(100f);
            // Each satiety value maps to a pile count and a model level: 100 gives 5 and 3, 89
            // gives 4 and 2, and 30 gives 1 and 1.
            Assert.Equal(5, Piles(scene, 0));
            Assert.Equal(3, Level(enclosure));
            enclosure.ChangeSatiety(89f);
            Assert.Equal(4, Piles(scene, 0));
            Assert.Equal(2, Level(enclosure));
            enclosure.ChangeSatiety(30f);
            Assert.Equal(1, Piles(scene, 0));
            Assert.Equal(1, Level(enclosure));
            // Writes the private satiety range field through a test helper, so the range starts at
            // 40. Satiety 0 then falls below it and leaves no piles.
            enclosure.Info.Set("_satieteDiapasone", new Vector2(40f, 100f));
            enclosure.ChangeSatiety(0f);
            Assert.Equal(0, Piles(scene, 0));

            AddDino(enclosure);
            enclosure.ChangeSatiety(95f);
            // The player's stacker is still empty in this new game, so the first call to throw
            // does nothing.
            enclosure.StartThrowing(scene.PlayerFoodStacker, scene.FoodThrower);
            Assert.False(enclosure.IsThrowing);
            for (int i = 0; i < 3; i++)
                scene.PlayerFoodStacker.AddFood(Object.Instantiate(scene.FoodContainers[0].Get<FoodPool>("_pool").Prefab, Vector3.zero, Quaternion.identity));
            enclosure.StartThrowing(scene.PlayerFoodStacker, scene.FoodThrower);
            Run.Commands(scene, "wait 1");
            // Throwing three pieces at satiety 95 stops at 100, so satiety is capped.
            Assert.Equal(100f, enclosure.Satiety);
        }

        [Fact]
        public void AFoodHelpersPiecesHangOneAboveAnother()
        {
            ZooScene scene = Run.NewGame();
            scene.Enclosures[0].Purchase();
            AddDino(scene.Enclosures[0]);
            scene.FoodHelpersAmount.SetValue(1f);
            Run.Commands(scene, "wait 9");

            var foods = Object.FindObjectsOfType<HelperFoodStacker>().Single().ActiveFoods;
            // One hired food helper ends up carrying four pieces, each 0.3 units above the one
            // before, within 0.01.
            Assert.Equal(4, foods.Count);
            for (int i = 1; i < foods.Count; i++)
                Assert.True(Vector3.Distance(foods[0].transform.position + Vector3.up * 0.3f * i, foods[i].transform.position) < 0.01f);
        }

        [Fact]
        public void AFullStackerTakesNothing()
        {
            ZooScene scene = StackedGame();
            FoodInfo extra = Object.Instantiate(scene.FoodContainers[1].Get<FoodPool>("_pool").Prefab, Vector3.zero, Quaternion.identity);

            // Offers a piece from the second container's pool to a stacker that is already full.
            scene.PlayerFoodStacker.TryAdd(extra);

            Assert.Equal(scene.PlayerFoodStacker.MaxStackCapacity, scene.PlayerFoodStacker.ActiveFoods.Count());
            Assert.DoesNotContain(extra, scene.PlayerFoodStacker.ActiveFoods);
            // The refused piece is deactivated rather than left loose in the scene.
            Assert.False(extra.gameObject.activeSelf);
        }

        /// <summary>
        /// Loads one dino of the first type of the enclosure's first slot, found by the type's
        /// name.
        /// </summary>
        private static void AddDino(Enclosure enclosure)
            => enclosure.DinoHolder.Load(new[] { new JsonDinos(enclosure.DinoHolder.MainDinoInfos[0].DinoType.name, 1) });

        private static int Piles(ZooScene scene, int enclosure)
            => scene.Enclosures[enclosure].GetComponentsInChildren<FoodInfo>().Length;

        /// <summary>
        /// FindIndex returns -1 when no child is active, so the level is then 0. Otherwise the
        /// level is the 1-based position of the first active child.
        /// </summary>
        private static int Level(Enclosure enclosure)
            => enclosure.transform.Find("Unlocked Model").Cast<Transform>().ToList().FindIndex(x => x.gameObject.activeSelf) + 1;
    }
}
