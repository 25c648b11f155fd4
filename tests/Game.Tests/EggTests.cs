/*
 * Checks the egg shop and hatching end to end by driving the game through text commands such as
 * taps and waits, then reading the scene state and the printed screen output. Each test starts a
 * new game, and the three helpers build on one another: Game sets the starting money, BuyEgg buys
 * a Raptor egg through the shop, and Carry walks the player from an egg to an enclosure's drop
 * point. Prices come out of balance differences, for example 30 minus 10 left means a Raptor egg
 * costs 20.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EggTests
    {
        /// <summary>A new game past the tutorial's first frame, with exactly this balance.</summary>
        private static ZooScene Game(int balance)
        {
            ZooScene scene = Run.NewGame();
            Run.Commands(scene, "wait 0.2");
            scene.Wallet.Replenish(balance - scene.Wallet.Balance);
            return scene;
        }

        /// <summary>
        /// Single throws when there are zero eggs or more than one, so this only works while the
        /// bought egg is the only egg in the scene.
        /// </summary>
        private static Egg BuyEgg(ZooScene scene)
        {
            Run.Commands(scene, "tap Shops", "tap Eggs Tab", "tap Buy Raptor Egg", "wait 2");
            return Object.FindObjectsOfType<Egg>().Single();
        }

        /// <summary>
        /// Each one-second wait gives the game time to react: the first to put the egg in the
        /// player's hands, the second to drop it at the enclosure.
        /// </summary>
        private static void Carry(ZooScene scene, Egg egg, Enclosure enclosure)
        {
            scene.Player.transform.position = egg.transform.position;
            Run.Commands(scene, "wait 1");
            scene.Player.transform.position = enclosure.DinoHolder.DropPoint.position;
            Run.Commands(scene, "wait 1");
        }

        [Fact]
        public void BuyingAnEggPaysItsPriceAndThrowsAnEggOfThatTypeIntoThePark()
        {
            ZooScene scene = Game(30);
            

            string output = Run.Commands(scene, "tap Shops", "tap Eggs Tab", "tap Buy Raptor Egg", "wait 2");

            Egg egg = Object.FindObjectsOfType<Egg>().Single();
            // Starting from 30 and ending at 10 means the Raptor egg cost 20.
            Assert.Equal(10, scene.Wallet.Balance);
            Assert.Same(scene.DinoTypes[0], egg.type);
            Assert.Equal(1, scene.DinosManager.GetDinoInfo(DinoStatus.Owned, scene.DinoTypes[0].ID).PuchesedCount);
            // The egg is counted as thrown into the park if it lands within half a unit of the
            // drop marker.
            Assert.True(Vector3.Distance(egg.transform.position, scene.EggDropPointMarker.transform.position) < 0.5f);
            Assert.Contains("Dino: Raptor", output);
            Assert.Contains("Bought: 1", output);
            Assert.Contains("Egg Marker Icon: [Egg]", output);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheEggCarriedIntoAnEnclosureWithAFreeSlotHatchesADino()
        {
            ZooScene scene = Game(20);
            Enclosure enclosure = scene.Enclosures[0];
            enclosure.Purchase();
            Egg egg = BuyEgg(scene);

            scene.Player.transform.position = egg.transform.position;
            string output = Run.Commands(scene, "wait 1");
            // The egg marker icon vanishes from the output as soon as the player holds the egg.
            Assert.Same(egg, scene.EggHolder.CurrentEgg);
            Assert.True(scene.PlayerAnimator.GetBool("Egg"));
            Assert.DoesNotContain("Egg Marker Icon", output);

            scene.Player.transform.position = enclosure.DinoHolder.DropPoint.position;
            Run.Commands(scene, "wait 1");
            Assert.Null(scene.EggHolder.CurrentEgg);
            Assert.False(scene.PlayerAnimator.GetBool("Egg"));
            // Right after the drop the count is still 1, so the egg does not hatch straight away.
            Assert.Equal(1, enclosure.DinoAmount);

            Run.Commands(scene, "wait 5");
            Assert.Equal(2, enclosure.DinoAmount);
            // Unity's overloaded == reports a destroyed object as null even though the C#
            // reference is not, which is why Assert.Null is not used here.
            Assert.True(egg == null);
            // The hatched dino is the second one in the slot and is parented to the slot's second
            // point.
            Dino dino = enclosure.DinoHolder.MainDinoInfos[0].CurrentDinos[1];
            Assert.Equal("Raptor(Clone)", dino.name);
            Assert.Equal("Raptor Point 2", dino.transform.parent.name);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AnEggOfATypeWithNoSlotIsRefusedAndStaysWithThePlayer()
        {
            // Sixty is enough to buy the Triceratops egg, but this enclosure's slot does not take
            // that type.
            ZooScene scene = Game(60);
            Enclosure enclosure = scene.Enclosures[0];
            enclosure.Purchase();
            Run.Commands(scene, "tap Shops", "tap Eggs Tab", "tap Buy Triceratops Egg", "wait 2");
            Egg egg = Object.FindObjectsOfType<Egg>().Single();

            Carry(scene, egg, enclosure);
            // Six more seconds is longer than the five the hatching test needs, so a hatch that
            // was only delayed would have shown up.
            Run.Commands(scene, "wait 6");

            Assert.Same(egg, scene.EggHolder.CurrentEgg);
            Assert.False(enclosure.DinoHolder.IsGrowingEgg);
            Assert.Equal(1, enclosure.DinoAmount);
        }

        [Fact]
        public void AFullSlotRefusesTheEgg()
        {
            ZooScene scene = Run.NewGame();
            Enclosure enclosure = scene.Enclosures[1];
            enclosure.Purchase();
            // Fills the second enclosure's hybrid slot with one dino before the shop is used.
            enclosure.DinoHolder.Load(new[] { new JsonDinos("Raptoceratops", 1) });
            scene.Wallet.Replenish(100);
            Run.Commands(scene, "tap Shops", "tap Hybrids Tab");
            // Marks both parent types as available, so the hybrid egg can be bought without buying
            // its parents first.
            scene.DinosManager.SetAvailableDinoEgg(scene.DinoTypes[0], 1);
            scene.DinosManager.SetAvailableDinoEgg(scene.DinoTypes[1], 1);
            Run.Commands(scene, "tap Buy Raptoceratops Egg", "wait 2");

            Carry(scene, Object.FindObjectsOfType<Egg>().Single(), enclosure);

            // The egg stays in the player's hands and the dino count does not change.
            Assert.NotNull(scene.EggHolder.CurrentEgg);
            Assert.Equal(1, enclosure.DinoAmount);
        }

        [Fact]
        public void TheDinosAndTheBoughtEggsComeBackAfterAQuitAndANewStart()
        {
            ZooScene scene = Game(30);
            // Buying the enclosure leaves 20 of the 30, which is the exact price of the Raptor egg
            // bought next.
            Run.Commands(scene, "tap Buy Enclosure 1");
            scene.Enclosures[0].DinoHolder.Load(new[] { new JsonDinos("Raptor", 2) });
            BuyEgg(scene);

            scene = Run.Restart();
            string output = Run.Commands(scene, "wait 1", "tap Shops", "tap Eggs Tab");

            // After the restart the pen still holds only the two loaded dinos, because the bought
            // egg was never hatched.
            Assert.Equal(2, scene.Enclosures[0].DinoAmount);
            Assert.Equal(2, scene.EnclosuresManager.GetDinosAmount);
            Assert.Contains("Bought: 1", output);
            Assert.Equal(1, scene.DinosManager.GetDinoInfo(DinoStatus.Owned, scene.DinoTypes[0].ID).PuchesedCount);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void WithTooLittleMoneyNoEggIsSold()
        {
            ZooScene scene = Game(19);
            

            Run.Commands(scene, "tap Shops", "tap Eggs Tab", "tap Buy Raptor Egg", "wait 2");

            Assert.Equal(19, scene.Wallet.Balance);
            Assert.Empty(Object.FindObjectsOfType<Egg>());
            // GetDinoInfo returns null for a type that was never bought.
            Assert.Null(scene.DinosManager.GetDinoInfo(DinoStatus.Owned, scene.DinoTypes[0].ID));
            // With 19 the player cannot afford anything in the egg shop.
            Assert.False(scene.EggShop.CanBuySomething());
        }

        [Fact]
        public void AHybridNeedsBothParentsBoughtAndShowsThem()
        {
            ZooScene scene = Game(160);
            Run.Commands(scene, "tap Shops", "tap Hybrids Tab");
            // A hybrid tapped before either parent is bought only shows the two parent images.
            string output = Run.Commands(scene, "tap Buy Raptoceratops Egg", "wait 2");
            Assert.Contains("Main Parent Image: [Raptor]", output);
            Assert.Contains("Second Parent Image: [Triceratops]", output);

            Run.Commands(scene, "tap Eggs Tab", "tap Buy Raptor Egg", "tap Hybrids Tab", "tap Buy Raptoceratops Egg", "wait 2");
            // 160 minus 20 for the Raptor is 140, so the hybrid was still refused with only one
            // parent bought.
            Assert.Equal(140, scene.Wallet.Balance);

            Run.Commands(scene, "tap Eggs Tab", "tap Buy Triceratops Egg", "tap Hybrids Tab", "tap Buy Raptoceratops Egg", "wait 2");
            // Going from 140 to 0 means the Triceratops egg and the hybrid egg together cost 140.
            Assert.Equal(0, scene.Wallet.Balance);
            Assert.Equal(3, Object.FindObjectsOfType<Egg>().Length);
            Assert.Equal(1, scene.DinosManager.GetDinoInfo(DinoStatus.Owned, scene.HybridType.ID).PuchesedCount);
        }
    }
}
