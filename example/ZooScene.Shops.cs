/*
 * Builds the upgrade shops into the scene: a hidden panel with a close button, three shop pages
 * with their tabs, a tab bar, the shops manager with the button that opens it, and the upgradable
 * values installer. BuildShop makes one page, its shop and a card prefab, and stores the items
 * that Item makes. Item turns a named shared value, a step, a first price and a level count into
 * one upgrade info per level. Values are fetched through Shared by name, so the same name always
 * gives the same asset: a dependent item and the spawner's VIP chance point at the same values
 * these items raise. Load calls NameBuyButtons after the scene has loaded, once the shops have
 * cloned their cards.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The upgrade shops: the panel the shops button opens, its tabs, the player, assistants and visitors shops with their
    /// items and presenter prefab, and the upgradable values installer.
    /// </summary>
    public partial class ZooScene
    {
        public ShopsManager ShopsManager { get; private set; }
        public Button ShopsButton { get; private set; }
        public Transform UpgradesPanel { get; private set; }
        public ShopPlayerAndAssistents PlayerShop { get; private set; }
        public ShopAssistents AssistantsShop { get; private set; }
        public ShopVisiters VisitorsShop { get; private set; }
        /// <summary>
        /// Filled in tab order (Player, Assistants, Visitors), one button per page.
        /// </summary>
        public Button[] ShopTabButtons { get; private set; }

        partial void BuildShops()
        {
            Add<UpgradableValuesInstaller>("Upgradable Values Installer").Set("_upgradableValues", Shared<UpgradableValues>("Upgradable Values"));

            UpgradesPanel = Ui("Upgrades Panel", Canvas);
            UpgradesPanel.gameObject.SetActive(false);
            // The panel's ScaleManager is passed to ShopsManager as its AppearManager, and is set
            // to disable the panel once it has scaled to zero.
            ScaleManager appear = UpgradesPanel.gameObject.AddComponent<ScaleManager>().Set("_disableWhenDisappear", true)
                .Set("_disappearedScale", Vector3.zero);
            Button close = UiButton("Close Upgrades", UpgradesPanel);

            // With step 2, price 25 and 6 levels, Carry Capacity runs from its base to base + 10,
            // at prices 25, 50 … 150. Throw Delay's negative step lowers the value by 0.03 per
            // level, down to base - 0.12.
            PlayerShop = BuildShop<ShopPlayerAndAssistents>("Player", out Tab playerTab,
                Item("Carry Capacity", "Food Capacity", 2f, 25, 6, ""),
                Item("Throw Delay", "Food Drop Speed", -0.03f, 40, 5, " s"));
            // Each helper capacity or speed item depends on the amount value that the item before
            // it raises, so it stays locked until a helper has been bought.
            AssistantsShop = BuildShop<ShopAssistents>("Assistants", out Tab assistantsTab,
                Item("Food Helpers", "Food Helpers Amount", 1f, 60, 3, ""),
                Item("Food Helper Capacity", "Food Helper Capacity", 1f, 40, 5, "", "Food Helpers Amount"),
                Item("Money Helpers", "Money Helpers Amount", 1f, 80, 3, ""),
                Item("Money Helper Speed", "Money Helper Speed", 0.5f, 50, 5, "", "Money Helpers Amount"));
            // Ticket Cost has 51 levels, priced 10 to 510. VIP Chance rises by 0.05 to base + 0.25
            // and is the same asset the visitors spawner reads as its VIP chance.
            VisitorsShop = BuildShop<ShopVisiters>("Visitors", out Tab visitorsTab,
                Item("Ticket Cost", "Ticket Cost", 1f, 10, 51, "$"),
                Item("VIP Chance", "VIP Chance", 0.05f, 100, 6, ""));

            Transform tabsBar = Ui("Shop Tabs", UpgradesPanel);
            // The two arrays are parallel: index i ties a tab to its shop and its button.
            Tab[] tabs = { playerTab, assistantsTab, visitorsTab };
            Shop[] shops = { PlayerShop, AssistantsShop, VisitorsShop };
            ShopTabButtons = new Button[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                Tab tab = tabs[i];
                Shop shop = shops[i];
                // The tab's name was set to the shop name in BuildShop, so this gives names such
                // as "Player Tab".
                Button button = UiButton(tab.name + " Tab", tabsBar);
                TabButton tabButton = button.gameObject.AddComponent<TabButton>().Set("_buttonImage", button.GetComponent<Image>())
                    .Set("_activeSprite", new Sprite { name = "Tab Active" }).Set("_inactiveSprite", new Sprite { name = "Tab Inactive" });
                tab.Set("_tabButton", tabButton);
                // Listeners run in the order they were added, so the tab is marked active before
                // its shop shows.
                button.onClick.AddListener(tab.OnClicked);
                button.onClick.AddListener(shop.Show);
                ShopTabButtons[i] = button;
            }
            // The TabsController gets the same array the buttons were wired from.
            tabsBar.gameObject.AddComponent<TabsController>().Set("_tabs", tabs);

            ShopsManager = Add<ShopsManager>("Shops Manager").Set("_shops", shops).Set("_shopsPanel", (AppearManager)appear);
            ShopsButton = UiButton("Shops", Canvas);
            ShopsButton.onClick.AddListener(ShopsManager.Show);
            // Opening shows the first shop, so closing goes back to its tab before the panel hides.
            close.onClick.AddListener(playerTab.OnClicked);
            close.onClick.AddListener(ShopsManager.Hide);
        }

        /// <summary>
        /// The shops clone one card prefab per item while the scene loads; each card's buy button then takes its item's
        /// name, so typed input reaches every card ("Buy Money Helpers", "Buy Triceratops Egg").
        /// </summary>
        private void NameBuyButtons()
        {
            // Passing true includes inactive objects, so cards under the hidden panel are found. A
            // card with no item keeps its button's name.
            foreach (ShopUpgradePresenter card in UpgradesPanel.GetComponentsInChildren<ShopUpgradePresenter>(true))
                if (card.ShopUpgradeItem != null) card.Get<GameObject>("_button").name = "Buy " + card.ShopUpgradeItem.name;
            // Egg cards under the panel are named after their dino or hybrid type.
            foreach (EggShopPresenter card in UpgradesPanel.GetComponentsInChildren<EggShopPresenter>(true))
                card.BuyButton.name = $"Buy {card.DinoType.name} Egg";
            foreach (HybridEggPresenter card in UpgradesPanel.GetComponentsInChildren<HybridEggPresenter>(true))
                card.PurchaseButton.name = $"Buy {card.HybridType.name} Egg";
        }

        /// <summary>A shop page: the tab's page holding the shop with its scroll list, marks and items.</summary>
        private T BuildShop<T>(string name, out Tab tab, params ShopUpgradeItem[] items) where T : Shop
        {
            Transform page = Ui(name + " Page", UpgradesPanel);
            // The Tab sits on the page, and its name later names the tab button.
            tab = page.gameObject.AddComponent<Tab>();
            tab.name = name;
            Transform root = Ui(name + " Shop", page);
            ScrollRect scroll = Ui("Scroll", root).gameObject.AddComponent<ScrollRect>();
            // The can-buy dot is placed on the page, outside the shop root, while the particle and
            // marker point sit under the root.
            T shop = root.gameObject.AddComponent<T>().Set("wallet", Wallet).Set("_scrollRect", scroll)
                .Set("_canBuyParticle", Add("Can Buy Particle", root)).Set("_markerCanBuyPoint", Add("Can Buy Point", root))
                .Set("presentersParent", scroll.transform).Set("_tabCanBuyPoint", Ui(name + " Can Buy Dot", page).gameObject);

            // Shops clone the presenter prefab next to it, so the prefab is kept under the list.
            ShopUpgradePresenter prefab = PresenterPrefab();
            // Passing false keeps the prefab's local layout when it moves under the list.
            prefab.transform.SetParent(scroll.transform, false);
            shop.Set("_shopUpgradePresenterPrefab", EngineHost.MarkPrefab(prefab));
            // The visitors shop shows its items' display values.
            foreach (ShopUpgradeItem item in items)
                item.Set("_useFakeValue", shop is ShopVisiters);
            return shop.Set("_items", items);
        }

        /// <summary>
        /// An item: the shared value it raises (its base is level 0), a step per level, prices rising from the first, and
        /// the value that must be above zero before it can be bought, if any.
        /// </summary>
        private ShopUpgradeItem Item(string title, string valueName, float step, int price, int levels, string postfix, string dependsOn = null)
        {
            UpgradableValue value = Shared<UpgradableValue>(valueName);
            var infos = new ShopUpgradeInfo[levels];
            for (int i = 0; i < levels; i++)
            {
                // Level 0 equals the base value, and each level adds one step. With base 1, step
                // 0.5 and i = 2, the value is 2.
                float level = value.BaseValue + step * i;
                // Prices grow linearly from the first, at price × (i + 1). Actual and fake values
                // are kept equal.
                infos[i] = (ShopUpgradeInfo)((object)new ShopUpgradeInfo()).Set("_price", price * (i + 1)).Set("_actualValue", level).Set("_fakeValue", level);
            }
            // The value's maximum is the last level's value, so levels must be at least 1, or
            // infos[levels - 1] throws.
            value.Set("_maxValue", infos[levels - 1].ActualValue);

            // The first item finds no "Upgrade Items" object under Root and creates one. Every
            // later item reuses it.
            GameObject itemObject = Add(title, Root.Find("Upgrade Items") ?? Add("Upgrade Items").transform);
            // The dependent subclass is used only when a dependency name is given.
            ShopUpgradeItem item = dependsOn == null ? itemObject.AddComponent<ShopUpgradeItem>() : itemObject.AddComponent<ShopUpgradeItemDependenced>();
            item.Set("_upgradableValue", value).Set("_valuePostfix", postfix).Set("_wallet", Wallet);
            // The upgrade's save key and its icon sprite both take the item's title.
            item.ShopUpgrade.Set("_description", title).Set("_upgradeInfos", infos).Set("_icon", new Sprite { name = title }).Set("_border", 2)
                .Set("_upgradable", itemObject.AddComponent<Upgradable>().Set("_key", title));
            if (dependsOn != null)
            {
                // The condition type is nested and non-public, so it is found by name and built
                // with a non-public constructor. A one-element array of that exact type is needed
                // for it to fit the field.
                Type type = typeof(ShopUpgradeItemDependenced).GetNestedType("DependenceCondition", BindingFlags.NonPublic);
                Array conditions = Array.CreateInstance(type, 1);
                conditions.SetValue(Activator.CreateInstance(type, true).Set("_dependenceValue", Shared<UpgradableValue>(dependsOn)), 0);
                item.Set("_dependenceConditions", conditions);
            }
            return item;
        }

        /// <summary>The card of an upgrade: icon, texts, progress bar, buy button and the locked and completed marks.</summary>
        private ShopUpgradePresenter PresenterPrefab()
        {
            // A null parent leaves the card unparented; BuildShop later moves it under the list.
            Transform card = Ui("Upgrade", null);
            Transform bar = Ui("Progress", card);
            Transform condition = Ui("Condition", card);
            Text completedValue = Label("Completed Value", card);
            // The completed value and, below, the completed icon are hidden on the prefab, so
            // every clone starts with them hidden.
            completedValue.gameObject.SetActive(false);
            ShopUpgradePresenter presenter = card.gameObject.AddComponent<ShopUpgradePresenter>()
                .Set("_icon", Ui("Icon", card).gameObject.AddComponent<Image>()).Set("_description", Label("Description", card))
                .Set("_currentValue", Label("Current Value", card)).Set("_nextValue", Label("Next Value", card)).Set("_price", Label("Price", card))
                .Set("_progressBarView", bar.gameObject.AddComponent<ProgressBarView>().Set("_image", bar.gameObject.AddComponent<Image>())
                    .Set("_appearSettings", new AnimationSettings()).Set("_disappearSettings", new AnimationSettings()))
                .Set("_button", UiButton("Buy", card).gameObject).Set("_completedIcon", Ui("Completed", card).gameObject)
                .Set("_arrow", Ui("Not Enough Money", card).gameObject).Set("_completedValue", completedValue)
                .Set("_priceLock", Ui("Price Lock", card).gameObject).Set("_presenterLock", Ui("Locked", card).gameObject)
                .Set("_conditionContainer", condition.gameObject).Set("_conditionAmount", Label("Condition Amount", condition));
            presenter.Get<GameObject>("_completedIcon").SetActive(false);
            return presenter;
        }
    }
}
