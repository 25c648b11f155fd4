/*
 * BuildEnclosures creates the shops panel, then builds two pens, then the manager and the saver.
 * Each BuildEnclosure call fills the same index in Enclosures, EnclosureButtons and
 * EnclosureInfoPanels, so one index always refers to one pen. A pen is made of a food pile pool
 * outside it, an inactive pen object with its points, dino holder and models, a buy offer in the
 * shops panel, an info panel on the canvas, and a world marker. The feeding area's events connect
 * the pen's throwing and its info panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The enclosures: two pens, locked until bought with their buttons in the shops panel, each with its feeding area,
    /// food points and pile pool, model with three fill levels, view points, dino holder and info panel; the manager
    /// and the saver.
    /// </summary>
    public partial class ZooScene
    {
        public Enclosure[] Enclosures { get; private set; }
        public EnclosuresManager EnclosuresManager { get; private set; }
        public EnclosuresSaver EnclosuresSaver { get; private set; }
        public EnclosureButton[] EnclosureButtons { get; private set; }
        public EnclosureInfoPanel[] EnclosureInfoPanels { get; private set; }
        public Transform ShopsPanel { get; private set; }

        partial void BuildEnclosures()
        {
            // The shops panel must exist first because each pen's buy offer is parented to it.
            ShopsPanel = Ui("Shops Panel", Canvas);
            // The size of 2 matches the two calls below.
            Enclosures = new Enclosure[2];
            EnclosureButtons = new EnclosureButton[2];
            EnclosureInfoPanels = new EnclosureInfoPanel[2];
            // Pen 1 eats meat, sits at (-10, 0, 10) and costs 10. Pen 2 eats grass, sits at (10,
            // 0, 10) and costs 50.
            BuildEnclosure(0, FoodType.Meat, new Vector3(-10f, 0f, 10f), 10);
            BuildEnclosure(1, FoodType.Grass, new Vector3(10f, 0f, 10f), 50);

            // The manager gets the array only after both calls have filled it.
            EnclosuresManager = Add<EnclosuresManager>("Enclosures Manager").Set("_enclosures", Enclosures);
            EnclosuresManager.gameObject.AddComponent<EnclosuresManagerInstaller>().Set("_enclosuresManager", EnclosuresManager);
            EnclosuresSaver = Add<EnclosuresSaver>("Enclosures Saver");
        }

        private void BuildEnclosure(int index, FoodType foodType, Vector3 position, int price)
        {
            // Index 0 gives "Enclosure 1". This name becomes the save key and prefixes the asset,
            // pool and marker names.
            string name = $"Enclosure {index + 1}";
            // The satiety value of 20 needed to spawn food is the same 20 used as the alert
            // threshold by the satiety presenter and the marker below.
            EnclosureInfoSO info = Asset<EnclosureInfoSO>(name + " Info").Set("_delayBetweenThrows", 0.2f)
                .Set("_dropMoneyAmount", new Vector2(1f, 3f)).Set("_wathTime", new Vector2(3f, 5f))
                .Set("_satieteDiapasone", new Vector2(0f, 100f)).Set("_satietyReplenishment", 20f).Set("_satietyToSpawnFood", 20f);
            // The piles' pool stays outside the pen, so it is started before the saver restores a bought pen's piles.
            FoodPool piles = Add<FoodPool>(name + " Piles", null, position).Set("_prefab", FoodPrefab(name + " Pile", foodType));

            // The pen shares the pile pool's position. It is deactivated before its components are
            // added, so their Awake does not run until the pen is activated.
            GameObject pen = Add(name, null, position);
            pen.SetActive(false);
            Buyable buyable = pen.AddComponent<Buyable>().Set("_price", price).Set("Purchased", new UnityEvent());
            Enclosure enclosure = pen.AddComponent<Enclosure>();

            // The view point row is 4 units toward -z. x = i * 1.5 - 2.25 gives -2.25, -0.75, 0.75
            // and 2.25, centred on the pen.
            Transform viewPoints = Add("View Points", pen.transform, new Vector3(0f, 0f, -4f)).transform;
            for (int i = 0; i < 4; i++)
                Add($"View Point {i}", viewPoints, new Vector3(i * 1.5f - 2.25f, 0f, 0f));
            // The StandPoints component sits on the row's parent object and is given that same
            // transform as its points parent.
            StandPoints standPoints = viewPoints.gameObject.AddComponent<StandPoints>().Set("_pointsParent", viewPoints);

            Transform foodPoints = Add("Food Points", pen.transform).transform;
            // Five food points at x -2 to 2, all at z 1.
            for (int i = 0; i < 5; i++)
                Add($"Food Point {i}", foodPoints, new Vector3(i - 2f, 0f, 1f));

            Transform dinos = Add("Dinos", pen.transform).transform;
            // The slot list starts empty, and the egg code fills it later. The drop point child is
            // created here and moved there.
            EnclosureDinoHolder dinoHolder = dinos.gameObject.AddComponent<EnclosureDinoHolder>()
                .Set("_mainDinoInfos", new EnclosureDinoHolder.EnclosureDinoInfo[0]).Set("_dropPoint", Add("Egg Drop Point", dinos).transform)
                .Set("DinoStateChanged", new UnityEvent());

            // One Standard shader instance is shared by the three materials and is also passed as
            // the model's default shader.
            var shader = new Shader("Standard");
            GameObject closed = Add("Closed Model", pen.transform), unlocked = Add("Unlocked Model", pen.transform), stand = Add("View Stand", pen.transform);
            foreach (GameObject model in new[] { closed, unlocked, stand })
                model.AddComponent<MeshRenderer>().sharedMaterial = new Material(shader);
            // The unlocked model, with its three level children, starts hidden, while the closed
            // model and the stand stay visible.
            unlocked.SetActive(false);
            GameObject[] levels = { Add("Level 1", unlocked.transform), Add("Level 2", unlocked.transform), Add("Level 3", unlocked.transform) };
            // AnimationCurve.Linear(0, 1, 1, 0) runs from 1 at time 0 to 0 at time 1, over 0.5
            // seconds with a multiplier of 2. The start height of -2 and end height of 0 are
            // handed to the model as given.
            EnclosureModel model3d = pen.AddComponent<EnclosureModel>().Set("_unlockedModel", unlocked).Set("_closedModel", closed)
                .Set("_viewStand", stand).Set("_poofEffect", Add<ParticleSystem>("Poof", pen.transform)).Set("_defaultShader", shader)
                .Set("_fadeShader", new Shader("Fade")).Set("_endHeight", 0f).Set("_startHeight", -2f).Set("_levelModels", levels)
                .Set("_closedPlatformDisappear", new AnimationSettings { Duration = 0.5f, Curve = AnimationCurve.Linear(0f, 1f, 1f, 0f), Multiplier = 2f })
                .Set("_platformAppear", new AnimationSettings { Duration = 0.95f }).Set("_endPunchSettings", new PunchAnimationSettings());

            // Each pen's save key is its name, so the two pens get distinct keys. The helpers'
            // food drop point is 1 unit above the pen's centre.
            enclosure.Set("_foodPool", piles).Set("_enclosureInfo", info).Set("_saveKey", name).Set("_buyable", buyable)
                .Set("_viewPoints", standPoints).Set("_foodHelperDropPoint", Add("Food Drop Point", pen.transform, new Vector3(0f, 1f, 0f)).transform)
                .Set("_dinoHolder", dinoHolder).Set("_foodPointsParent", foodPoints).Set("_enclosureModel", model3d).Set("_throwPower", 3f);

            // The buy button in the shops panel; its child is the spot the tutorial points at.
            Transform buy = Ui($"Enclosure {index + 1} Offer", ShopsPanel);
            // The price label under the button shows the price argument, for example "10".
            Button button = UiButton($"Buy Enclosure {index + 1}", buy);
            Label($"Enclosure {index + 1} Price", button.transform, price.ToString());
            // The wallet is looked up by the shared name "Wallet".
            EnclosureButtons[index] = buy.gameObject.AddComponent<EnclosureButton>().Set("_enclosure", enclosure).Set("_button", button)
                .Set("_wallet", Shared<WalletSO>("Wallet"));

            // The info panel shows while the player stands in the pen's feeding area.
            Transform panel = Ui($"Enclosure {index + 1} Panel", Canvas);
            panel.gameObject.SetActive(false);
            // The panel starts inactive. Its ScaleManager has a disappeared scale of zero and the
            // disable-when-disappear flag set.
            ScaleManager appear = panel.gameObject.AddComponent<ScaleManager>().Set("_disableWhenDisappear", true).Set("_disappearedScale", Vector3.zero);
            Transform bar = Ui("Satiety Bar", panel);
            ProgressBarView barView = bar.gameObject.AddComponent<ProgressBarView>().Set("_image", bar.gameObject.AddComponent<Image>())
                .Set("_appearSettings", new AnimationSettings()).Set("_disappearSettings", new AnimationSettings());
            // The satiety presenter's alert value is 20, with red alert text.
            SatietyPresenter satiety = panel.gameObject.AddComponent<SatietyPresenter>().Set("textField", Label("Satiety", panel))
                .Set("_enclosure", enclosure).Set("_progressBarView", barView).Set("_foodIcon", Ui("Food Icon", panel).gameObject.AddComponent<Image>())
                .Set("_alertIcon", Ui("Hungry Icon", panel).gameObject.AddComponent<Image>()).Set("_alertValue", 20f).Set("_alertTextColor", Color.red);
            // Each panel has two dino slots. Each slot holds an icon, an image and a room light.
            var icons = new DinoIcon[2];
            for (int i = 0; i < icons.Length; i++)
            {
                Transform slot = Ui($"Dino Slot {i + 1}", panel);
                icons[i] = Ui("Dino Icon", slot).gameObject.AddComponent<DinoIcon>()
                    .Set("_icon", Ui("Dino Image", slot).gameObject.AddComponent<Image>()).Set("_visualHolder", Ui("Room Light", slot).gameObject);
            }
            // The panel refers to the pen's buy button from the same index.
            EnclosureInfoPanels[index] = panel.gameObject.AddComponent<EnclosureInfoPanel>().Set("_enclosure", enclosure)
                .Set("_buyButton", EnclosureButtons[index]).Set("_satietyPresenter", satiety).Set("_appearManager", appear).Set("_dinoIcons", icons);

            // The area is centred 3 units toward -z. Its 4 by 2 by 2 trigger box spans x -2 to 2
            // and z -4 to -2 relative to the pen.
            InteractableArea area = Add<InteractableArea>("Feeding Area", pen.transform, new Vector3(0f, 0f, -3f))
                .Set("_activationActions", new UnityEvent()).Set("_deactivationActions", new UnityEvent());
            area.gameObject.AddComponent<BoxCollider>().Set("isTrigger", true).size = new Vector3(4f, 2f, 2f);
            // Entering the area calls StartThrowing and then Show. Leaving it calls StopThrowing
            // and then Hide.
            area.Get<UnityEvent>("_activationActions").AddListener(enclosure.StartThrowing);
            area.Get<UnityEvent>("_activationActions").AddListener(EnclosureInfoPanels[index].Show);
            area.Get<UnityEvent>("_deactivationActions").AddListener(enclosure.StopThrowing);
            area.Get<UnityEvent>("_deactivationActions").AddListener(EnclosureInfoPanels[index].Hide);

            // The marker over the pen: its food icon, and the alert while satiety is low.
            GameObject markerObject = Add("Marker", pen.transform, new Vector3(0f, 3f, 0f));
            // The marker's view is a UI element under the world marker object, 3 units above the
            // pen, and is shown within 8 units.
            Transform markerView = Ui(name + " Marker", markerObject.transform);
            WorldMarker marker = markerObject.AddComponent<WorldMarker>().Set("textField", Label(name + " Marker Text", markerView))
                .Set("_icon", markerView.gameObject.AddComponent<Image>()).Set("_distanceToShow", 8f)
                .Set("_appear", markerView.gameObject.AddComponent<ScaleManager>().Set("_disableWhenDisappear", true).Set("_disappearedScale", Vector3.zero));
            // The marker and the satiety presenter each get their own sprites named "Meat", "Fish"
            // and "Grass". Both use an alert threshold of 20.
            markerObject.AddComponent<EnclosureMarker>().Set("_enclosure", enclosure).Set("_marker", marker).Set("_alertSatiety", 20f)
                .Set("_allert", Ui(name + " Hungry", markerView).gameObject.AddComponent<Image>().Set("sprite", new Sprite { name = "Hungry" }))
                .Set("_meatSprite", new Sprite { name = "Meat" }).Set("_fishSprite", new Sprite { name = "Fish" }).Set("_grassSprite", new Sprite { name = "Grass" });
            satiety.Set("_meatSprite", new Sprite { name = "Meat" }).Set("_fishSprite", new Sprite { name = "Fish" }).Set("_grassSprite", new Sprite { name = "Grass" });

            // The pen is stored last, so Enclosures[index] is still null while the rest of this
            // method runs.
            Enclosures[index] = enclosure;
        }
    }
}
