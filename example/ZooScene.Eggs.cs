/*
 * BuildEggs and LinkEggs are the egg part of the scene's build. BuildEggs creates the dino types,
 * the manager, the egg holder on the player, and the egg container whose thrown egg lands on the
 * drop-point marker. LinkEggs then fills each enclosure's dino slots and adds the two shops.
 * LinkEggs reads Enclosures, UpgradesPanel, ShopTabButtons, ShopsManager, Wallet and the
 * EggContainer set by BuildEggs, so it has to run after all of them exist. BuildEggs needs Player
 * and Canvas.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Eggs and dinos: the dino types, the dinos manager and its installer, the player's egg holder, the egg container
    /// with its drop point marker, the dino slots, nest and egg drop area of each enclosure, and the egg and hybrid
    /// shops in the shops panel.
    /// </summary>
    public partial class ZooScene
    {
        public DinosManager DinosManager { get; private set; }
        public DinoTypeSO[] DinoTypes { get; private set; }
        public DinoTypeSO HybridType { get; private set; }
        public EggHolder EggHolder { get; private set; }
        public EggContainer EggContainer { get; private set; }
        public EggDropPointMarker EggDropPointMarker { get; private set; }
        public EggShop EggShop { get; private set; }
        public HybridEggShop HybridEggShop { get; private set; }

        partial void BuildEggs()
        {
            // The order of DinoTypes matters. Index 0 (id 1, price 20) fills the first enclosure
            // and is the hybrid's main parent. Index 1 (id 2, price 40) fills the second enclosure
            // and is the second parent.
            DinoTypes = new[] { DinoType("Raptor", 1, 20), DinoType("Triceratops", 2, 40) };
            // The hybrid has id 3 and price 0 and is kept out of DinoTypes. The egg shop, which
            // only gets DinoTypes, therefore never lists it, and it is offered only through the
            // combination in LinkEggs.
            HybridType = DinoType("Raptoceratops", 3, 0);

            DinosManager = Add<DinosManager>("Dinos Manager");
            // The installer sits on the manager's own object and is handed that same manager.
            DinosManager.gameObject.AddComponent<DinosManagerInstaller>().Set("_dinosManager", DinosManager);

            // The holder and its holding point are children of the player, 1.5 up and 0.6 forward.
            // Both events are created here so that listeners can be added to them.
            EggHolder = Add<EggHolder>("Egg Holder", Player.transform).Set("Collected", new UnityEvent()).Set("Dropped", new UnityEvent())
                .Set("_holdingPoint", Add("Holding Point", Player.transform, new Vector3(0f, 1.5f, 0.6f)).transform).Set("_pullingSpeed", 6f);
            // The player is handed the holder only after the holder exists, so Player must already
            // be built.
            Player.Set("_eggHolder", EggHolder);

            // The egg flies from the container's spout and lands on the drop point in front of it.
            Egg egg = Prefab<Egg>("Egg").Set("_throwOffset", new Vector3(0f, -1f, 2f)).Set("_throwDuration", 0.5f);
            // A trigger collider reports overlaps without pushing other bodies.
            SphereCollider eggCollider = egg.gameObject.AddComponent<SphereCollider>();
            eggCollider.isTrigger = true;
            egg.Set("_collider", eggCollider);
            // Worked numbers: the spout is at (-4, 1, -3). Adding the throw offset (0, -1, 2)
            // gives (-4, 0, -1), which is exactly where the drop-point marker is placed below.
            EggContainer = Add<EggContainer>("Egg Container", null, new Vector3(-4f, 0f, -3f)).Set("_eggPrefab", egg)
                .Set("_spawnPoint", Add("Spout", null, new Vector3(-4f, 1f, -3f)).transform).Set("_spawnDelay", 0.5f);
            // The animator is added in its own statement because it belongs to EggContainer's
            // object, which has to exist first.
            EggContainer.Set("_animator", EggContainer.gameObject.AddComponent<Animator>());

            // The marker is a UI element under Canvas, and its icon is a child showing a sprite
            // named "Egg".
            Transform marker = Ui("Egg Marker", Canvas);
            Image eggIcon = Ui("Egg Marker Icon", marker).gameObject.AddComponent<Image>();
            eggIcon.sprite = new Sprite { name = "Egg" };
            // This position is the egg's landing spot worked out above. The marker shares
            // DinosManager with the rest of the egg code.
            EggDropPointMarker = Add<EggDropPointMarker>("Egg Drop Point", null, new Vector3(-4f, 0f, -1f))
                .Set("_dinosManager", DinosManager).Set("_markerCanvas", (RectTransform)marker).Set("_eggIcon", eggIcon);
            // The trigger box measures 1.5 by 2 by 1.5 and is centred on the drop point.
            BoxCollider dropPoint = EggDropPointMarker.gameObject.AddComponent<BoxCollider>();
            dropPoint.isTrigger = true;
            dropPoint.size = new Vector3(1.5f, 2f, 1.5f);
            // Unity raises trigger events only when one of the two colliders has a Rigidbody.
            // Making it kinematic keeps it out of gravity and physics pushes.
            EggDropPointMarker.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        }

        partial void LinkEggs()
        {
            // The first pen gets two raptor points. The second gets two triceratops points and one
            // hybrid point.
            BuildDinoSlots(Enclosures[0], (DinoTypes[0], 2));
            BuildDinoSlots(Enclosures[1], (DinoTypes[1], 2), (HybridType, 1));

            // The egg shop receives only DinoTypes, so it offers the raptor and the triceratops.
            EggShop = BuildEggShop<EggShop>("Eggs", EggShopPresenterPrefab()).Set("_dinoTypes", DinoTypes);
            // The combination makes DinoTypes[0] the main parent, DinoTypes[1] the second parent,
            // and HybridType the result.
            var combination = Asset<HybridDinoCombinationSO>("Raptor x Triceratops")
                .Set("_mainParent", DinoTypes[0]).Set("_secondParent", DinoTypes[1]).Set("_hybrid", HybridType);
            // The hybrid shop is given a single combination.
            HybridEggShop = BuildEggShop<HybridEggShop>("Hybrids", HybridPresenterPrefab())
                .Set("_hybridDinoCombinations", new[] { combination });
        }

        /// <summary>
        /// Builds a dino prefab with a ScaleManager and an "Appear Particle" child. It then returns
        /// the shared asset under the same name, holding the id, name, icon, prefab and price. The
        /// one name string is used for the prefab, the asset and the icon sprite.
        /// </summary>
        private DinoTypeSO DinoType(string name, int id, int price)
        {
            Dino dino = Prefab<Dino>(name);
            dino.Set("_appearManager", dino.gameObject.AddComponent<ScaleManager>()).Set("_appearParticle", Add<ParticleSystem>("Appear Particle", dino.transform));
            return Shared<DinoTypeSO>(name).Set("_id", id).Set("_name", name).Set("_icon", new Sprite { name = name })
                .Set("_prefab", dino).Set("_price", price);
        }

        /// <summary>The enclosure's slots with their points, the nest, and the area where the player hands over the egg.</summary>
        private void BuildDinoSlots(Enclosure enclosure, params (DinoTypeSO type, int amount)[] slots)
        {
            // The holder already exists: it was created with an empty slot list when the enclosure
            // was built. This method replaces that list.
            EnclosureDinoHolder holder = enclosure.DinoHolder;
            var infos = new EnclosureDinoHolder.EnclosureDinoInfo[slots.Length];
            for (int i = 0; i < slots.Length; i++)
            {
                // Each slot gets as many points as its amount. A point sits at x = j * 1.5 - 1 and
                // z = i * 1.5 + 1, so an amount of 2 puts the points at x -1 and 0.5. The first
                // slot's row is at z 1 and the second's at z 2.5.
                var points = new Transform[slots[i].amount];
                for (int j = 0; j < points.Length; j++)
                    points[j] = Add($"{slots[i].type.name} Point {j + 1}", holder.transform, new Vector3(j * 1.5f - 1f, 0f, i * 1.5f + 1f)).transform;
                // The slot's maximum equals its point count, so each dino has its own point.
                infos[i] = new EnclosureDinoHolder.EnclosureDinoInfo().Set("_dinoType", slots[i].type).Set("_dinoMaxAmount", slots[i].amount)
                    .Set("_points", points);
            }
            // The nest sits at (2, 0, -1) under the holder. Its particle is a sibling under the
            // holder, and its egg point sits at the nest's origin.
            DinoNest nest = Add<DinoNest>("Nest", holder.transform, new Vector3(2f, 0f, -1f))
                .Set("_particle", Add<ParticleSystem>("Nest Particle", holder.transform)).Set("_pullingDuration", 0.3f).Set("_growingTime", 5f);
            nest.Set("_eggPoint", Add("Egg Point", nest.transform).transform);
            // This overwrites the empty slot list the holder was given when the enclosure was
            // built.
            holder.Set("_mainDinoInfos", infos).Set("_nest", nest).Set("_throwDuration", 0.5f);

            // The drop point was created when the enclosure was built. Here it is moved to (3.5,
            // 0, -2.5) in the holder's space.
            holder.DropPoint.localPosition = new Vector3(3.5f, 0f, -2.5f);
            InteractableCollision area = holder.DropPoint.gameObject.AddComponent<InteractableCollision>()
                .Set("_triggerEnter", new UnityEvent()).Set("_triggerExit", new UnityEvent());
            BoxCollider box = area.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(2f, 2f, 2f);
            // Entering the area calls OnPlayerCollectedEgg on this enclosure's holder.
            area.Get<UnityEvent>("_triggerEnter").AddListener(holder.OnPlayerCollectedEgg);
        }

        /// <summary>A shop page in the shops panel with its tab: the shop, its scroll list and marks, the presenter prefab.</summary>
        private T BuildEggShop<T>(string name, Component presenterPrefab) where T : Shop
        {
            // The page goes under UpgradesPanel. Setting tab.name renames the page object itself,
            // so "Eggs Page" becomes "Eggs".
            Transform page = Ui(name + " Page", UpgradesPanel);
            Tab tab = page.gameObject.AddComponent<Tab>();
            tab.name = name;
            Transform root = Ui(name + " Shop", page);
            ScrollRect scroll = Ui("Scroll", root).gameObject.AddComponent<ScrollRect>();
            // Presenters are parented to the scroll rect's transform. The can-buy dot is a child
            // of the page, not of the shop root.
            T shop = root.gameObject.AddComponent<T>().Set("wallet", Wallet).Set("_scrollRect", scroll)
                .Set("_canBuyParticle", Add("Can Buy Particle", root)).Set("_markerCanBuyPoint", Add("Can Buy Point", root))
                .Set("presentersParent", scroll.transform).Set("_tabCanBuyPoint", Ui(name + " Can Buy Dot", page).gameObject)
                .Set("_presenterPrefab", presenterPrefab).Set("_eggContainer", EggContainer);

            // The new tab button goes under the same parent as the first existing tab button, so
            // ShopTabButtons needs at least one entry.
            Transform tabsBar = ShopTabButtons[0].transform.parent;
            Button button = UiButton(name + " Tab", tabsBar);
            TabButton tabButton = button.gameObject.AddComponent<TabButton>().Set("_buttonImage", button.GetComponent<Image>())
                .Set("_activeSprite", new Sprite { name = "Tab Active" }).Set("_inactiveSprite", new Sprite { name = "Tab Inactive" });
            tab.Set("_tabButton", tabButton);
            // A click runs the tab's OnClicked first and then the shop's Show, in the order they
            // were added.
            button.onClick.AddListener(tab.OnClicked);
            button.onClick.AddListener(shop.Show);

            TabsController tabs = tabsBar.GetComponent<TabsController>();
            // The new tab and shop are appended at the end, so tabs and shops registered earlier
            // keep their indices.
            tabs.Set("_tabs", Append(tabs.Get<Tab[]>("_tabs"), tab));
            ShopsManager.Set("_shops", Append(ShopsManager.Get<Shop[]>("_shops"), shop));
            return shop;
        }

        private static T[] Append<T>(T[] items, T item)
        {
            // Returns a new array one longer and leaves the input unchanged. For example, [a, b]
            // plus c gives [a, b, c].
            var result = new T[items.Length + 1];
            items.CopyTo(result, 0);
            result[items.Length] = item;
            return result;
        }

        /// <summary>The card of a dino egg: icon, name, price, bought count, buy button and marks.</summary>
        private EggShopPresenter EggShopPresenterPrefab()
        {
            // The card is built with no parent and then marked as a prefab, so it stays outside
            // the canvas.
            Transform card = Ui("Egg Offer", null);
            Transform bar = Ui("Progress", card);
            EggShopPresenter presenter = card.gameObject.AddComponent<EggShopPresenter>()
                .Set("_icon", Ui("Icon", card).gameObject.AddComponent<Image>()).Set("_name", Label("Dino", card))
                .Set("_currentValue", Label("Bought", card)).Set("_nextValue", Label("Next", card)).Set("_priceField", Label("Egg Price", card))
                .Set("_progressBarView", bar.gameObject.AddComponent<ProgressBarView>().Set("_image", bar.gameObject.AddComponent<Image>())
                    .Set("_appearSettings", new AnimationSettings()).Set("_disappearSettings", new AnimationSettings()))
                .Set("_button", UiButton("Buy Egg", card).gameObject).Set("_completedIcon", Ui("Completed", card).gameObject)
                .Set("_arrow", Ui("Arrow", card).gameObject).Set("_completedValue", Label("Completed Value", card))
                .Set("_lockImage", Ui("Locked", card).gameObject).Set("_priceLockImage", Ui("Price Lock", card).gameObject)
                .Set("_wallet", Wallet);
            return EngineHost.MarkPrefab(presenter);
        }

        /// <summary>The card of a hybrid egg: the hybrid, its two parents, price and buy button.</summary>
        private HybridEggPresenter HybridPresenterPrefab()
        {
            // The hybrid card has two parent icons next to its own icon, and its price is fixed at
            // 100.
            Transform card = Ui("Hybrid Offer", null);
            Transform bar = Ui("Progress", card);
            HybridEggPresenter presenter = card.gameObject.AddComponent<HybridEggPresenter>()
                .Set("_mainParentPresenter", ParentIcon("Main Parent", card)).Set("_secondParentPresenter", ParentIcon("Second Parent", card))
                .Set("_icon", Ui("Icon", card).gameObject.AddComponent<Image>()).Set("_name", Label("Hybrid", card))
                .Set("_priceField", Label("Hybrid Price", card))
                .Set("_progressBarView", bar.gameObject.AddComponent<ProgressBarView>().Set("_image", bar.gameObject.AddComponent<Image>())
                    .Set("_appearSettings", new AnimationSettings()).Set("_disappearSettings", new AnimationSettings()))
                .Set("_button", UiButton("Buy Hybrid Egg", card).gameObject).Set("_completedIcon", Ui("Completed", card).gameObject)
                .Set("_lockImage", Ui("Locked", card).gameObject).Set("_priceLockImage", Ui("Price Lock", card).gameObject)
                .Set("_price", 100);
            return EngineHost.MarkPrefab(presenter);
        }

        /// <summary>
        /// Each parent slot has an image child and a light object child, and a DinoIcon that refers
        /// to both.
        /// </summary>
        private DinoIcon ParentIcon(string name, Transform card)
        {
            Transform slot = Ui(name, card);
            return slot.gameObject.AddComponent<DinoIcon>().Set("_icon", Ui(name + " Image", slot).gameObject.AddComponent<Image>())
                .Set("_visualHolder", Ui(name + " Light", slot).gameObject);
        }
    }
}
