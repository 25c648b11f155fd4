/*
 * Drives the shop screens with the same text commands the player uses, or by clicking an item's
 * Buy button directly. It then checks the wallet balance, upgrade levels, the values the game
 * reads from them, item locks, and that levels persist across Run.Restart. OpenWithMoney opens the
 * first shop and sets an exact balance before a purchase. The private _items and _presenters
 * fields are read by name through Get, so renaming them breaks these tests.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Indexes the shop's private _items array in its stored order; in the player shop, index 0
        /// is the item that the tests buy as Carry Capacity.
        /// </summary>
        private static ShopUpgradeItem Item(Shop shop, int index) => shop.Get<ShopUpgradeItem[]>("_items")[index];

        private static ShopUpgradeItem OpenWithMoney(ZooScene scene, int money)
        {
            Run.Commands(scene, "wait 1", "tap Shops");
            // Replenishing by the difference sets the balance to exactly money. With the starting
            // 30, a target of 20 passes -10.
            scene.Wallet.Replenish(money - scene.Wallet.Balance);
            return Item(scene.PlayerShop, 0);
        }

        private static void TapBuy(ShopUpgradeItem item)
            => item.ShopUpgradePresenter.transform.Find("Buy " + item.name).GetComponent<Button>().onClick.Invoke();

        [Fact]
        public void TheShopsButtonOpensTheFirstShopWithAPresenterPerItem()
        {
            ZooScene scene = Run.NewGame();
            string output = Run.Commands(scene, "wait 1", "tap Shops");

            Assert.True(scene.UpgradesPanel.gameObject.activeSelf);
            Assert.True(scene.PlayerShop.gameObject.activeInHierarchy);
            Assert.False(scene.AssistantsShop.gameObject.activeInHierarchy);
            // The player shop builds one presenter per item, two here.
            Assert.Equal(2, scene.PlayerShop.Get<List<ShopUpgradePresenter>>("_presenters").Count);
            Assert.Contains("Description: Carry Capacity", output);
            Assert.Contains("Price: 25", output);

            output = Run.Commands(scene, "tap Assistants Tab");
            Assert.True(scene.AssistantsShop.gameObject.activeInHierarchy);
            Assert.False(scene.PlayerShop.gameObject.activeInHierarchy);
            Assert.Contains("Description: Food Helpers", output);
            // No error is recorded in EngineHost.Errors while the panel opens and the tabs switch.
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void BuyingAnAffordableUpgradePaysRaisesTheLevelAndTheValueTheGameReads()
        {
            ZooScene scene = Run.NewGame();
            ShopUpgradeItem capacity = OpenWithMoney(scene, 100);
            Run.Commands(scene, "wait 1");

            string output = Run.Commands(scene, "tap Buy Carry Capacity");

            // The price at level 0 is 25, so 100 - 25 = 75. The next price shown, 50, is the
            // level-1 price.
            Assert.Equal(75, scene.Wallet.Balance);
            Assert.Equal(1, capacity.ShopUpgrade.UpgradeTimes);
            Assert.Equal(10f, capacity.UpgradableValue.Value);
            // The stacker's capacity follows the upgrade's value, so the purchase is seen by
            // gameplay code and not only by the shop.
            Assert.Equal(10, scene.PlayerFoodStacker.MaxStackCapacity);
            Assert.Contains("Current Value: 10", output);
            Assert.Contains("Price: 50", output);
        }

        [Fact]
        public void AShortBalanceOrAMaxedUpgradeChangesNothing()
        {
            ZooScene scene = Run.NewGame();
            ShopUpgradeItem capacity = OpenWithMoney(scene, 20);
            // A balance of 20 is below the price of 25, so the click leaves both the balance and
            // the level unchanged.
            TapBuy(capacity);
            Assert.Equal(20, scene.Wallet.Balance);
            Assert.Equal(0, capacity.ShopUpgrade.UpgradeTimes);

            scene.Wallet.Replenish(10000);
            // Eight clicks with ample money reach the cap of level 5. The ninth click, after the
            // balance is recorded, must charge nothing.
            for (int i = 0; i < 8; i++)
                TapBuy(capacity);
            int balance = scene.Wallet.Balance;
            TapBuy(capacity);

            Assert.True(capacity.ShopUpgrade.IsCompletelyUpgraded);
            Assert.Equal(5, capacity.ShopUpgrade.UpgradeTimes);
            Assert.Equal(balance, scene.Wallet.Balance);
            // The value is 10 at level 1 and 18 at level 5, so each level adds 2.
            Assert.Equal(18f, scene.PlayerFoodStacker.MaxStackCapacity);
        }

        [Fact]
        public void LevelsAndTheirValuesSurviveARestart()
        {
            ZooScene scene = Run.NewGame();
            ShopUpgradeItem capacity = OpenWithMoney(scene, 1000);
            TapBuy(capacity);
            Run.Commands(scene, "tap Assistants Tab");
            // Item 1 is skipped because it stays locked until item 0's value rises, as shown by
            // the lock test below.
            TapBuy(Item(scene.AssistantsShop, 0));
            TapBuy(Item(scene.AssistantsShop, 2));
            TapBuy(Item(scene.AssistantsShop, 3));
            // Item 3's exact value is not asserted anywhere. It is recorded here only to compare
            // after the restart.
            float speed = Item(scene.AssistantsShop, 3).UpgradableValue.Value;

            // Restart loads from the same data folder, so everything checked below must come from
            // saved data.
            scene = Run.Restart();

            Assert.Equal(1, Item(scene.PlayerShop, 0).ShopUpgrade.UpgradeTimes);
            Assert.Equal(10, scene.PlayerFoodStacker.MaxStackCapacity);
            Assert.Equal(1f, scene.FoodHelpersAmount.Value);
            Assert.Equal(1f, Item(scene.AssistantsShop, 2).UpgradableValue.Value);
            Assert.Equal(speed, Item(scene.AssistantsShop, 3).UpgradableValue.Value);
            Assert.Contains("Current Value: 10", Run.Commands(scene, "tap Shops"));
        }

        [Fact]
        public void AnUpgradeThatDependsOnAValueStaysLockedUntilTheValueRises()
        {
            ZooScene scene = Run.NewGame();
            Run.Commands(scene, "wait 1", "tap Shops", "tap Assistants Tab");
            scene.Wallet.Replenish(1000);
            // Item 1 of the assistants shop depends on the value of item 0.
            ShopUpgradeItem helpers = Item(scene.AssistantsShop, 0), capacity = Item(scene.AssistantsShop, 1);

            TapBuy(capacity);
            // A click on the locked item leaves it inactive and at level 0.
            Assert.False(capacity.IsActive);
            Assert.Equal(0, capacity.ShopUpgrade.UpgradeTimes);

            TapBuy(helpers);
            TapBuy(capacity);
            // One level of item 0 raises the value that item 1 waits on, which unlocks it, and the
            // next click buys it.
            Assert.True(capacity.IsActive);
            Assert.Equal(1, capacity.ShopUpgrade.UpgradeTimes);
        }

        [Fact]
        public void TheVisitorsShopUnlocksItemIAtTheFirstItemsLevelITimes25()
        {
            ZooScene scene = Run.NewGame();
            Run.Commands(scene, "wait 1", "tap Shops", "tap Visitors Tab");
            ShopUpgradeItem ticket = Item(scene.VisitorsShop, 0), vip = Item(scene.VisitorsShop, 1);
            Assert.False(vip.IsActive);

            scene.Wallet.Replenish(100000);
            // Following the rule in the test name, item 1 unlocks at item 0's level 1 × 25 = 25,
            // so 25 clicks are needed.
            for (int i = 0; i < 25; i++)
                TapBuy(ticket);

            Assert.True(vip.IsActive);
            Assert.Equal(30f, scene.TicketCost.Value);
            TapBuy(vip);
            Assert.Equal(1, vip.ShopUpgrade.UpgradeTimes);
        }
    }
}
