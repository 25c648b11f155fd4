/*
 * BuildFood gives the player a food stacker and a thrower. Then, for each of the three food types,
 * it builds a pool, a container with a pick area that starts and stops throwing, a delay bar, a
 * can-drop effect and an on-screen carried counter. It ends with the park-wide satiety counter,
 * the mood controller with three moods, and the mood presenter. FoodPrefab is static and also
 * supplies the enclosures' pile prefabs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The food: one container per food type with its pool, area, delay bar and can-drop effect; the player's stacker
    /// and thrower with the carried-food counters; the park's average satiety and mood.
    /// </summary>
    public partial class ZooScene
    {
        public FoodContainer[] FoodContainers { get; private set; }
        public PlayerFoodStacker PlayerFoodStacker { get; private set; }
        public FoodThrower FoodThrower { get; private set; }
        public StackedFoodPresenter[] StackedFoodPresenters { get; private set; }
        public AverageSatietyCounter AverageSatietyCounter { get; private set; }
        public MoodController MoodController { get; private set; }
        public MoodPresenter MoodPresenter { get; private set; }

        partial void BuildFood()
        {
            // There are two stack parents behind the player: one centred and one 0.5 to the side.
            // Capacity is the shared "Food Capacity" value with a base of 8.
            PlayerFoodStacker = Player.gameObject.AddComponent<PlayerFoodStacker>()
                .Set("_root", Add("Food Stack", Player.transform, new Vector3(0f, 1f, -0.5f)).transform)
                .Set("_secondaryParent", Add("Food Stack 2", Player.transform, new Vector3(0.5f, 1f, -0.5f)).transform)
                .Set("_capacity", Shared<UpgradableValue>("Food Capacity").Set("_baseValue", 8f));
            // The thrower is given the player's stacker, and the player is then given both.
            FoodThrower = Player.gameObject.AddComponent<FoodThrower>().Set("_stacker", PlayerFoodStacker).Set("_throwSpeed", 3f);
            Player.Set("playerFoodStacker", PlayerFoodStacker).Set("_foodThrower", FoodThrower);

            // This order fixes the indices: Meat 0, Fish 1 and Grass 2, in both FoodContainers and
            // StackedFoodPresenters.
            FoodType[] types = { FoodType.Meat, FoodType.Fish, FoodType.Grass };
            FoodContainers = new FoodContainer[types.Length];
            StackedFoodPresenters = new StackedFoodPresenter[types.Length];
            // The same drop speed object is passed to all three containers.
            UpgradableValue dropSpeed = Shared<UpgradableValue>("Food Drop Speed").Set("_baseValue", 0.25f);
            for (int i = 0; i < types.Length; i++)
            {
                string name = types[i].ToString();
                // x = -4 + i * 4 gives -4, 0 and 4. Each pool sits 10 units below its container,
                // at z 4.
                FoodPool pool = Add<FoodPool>(name + " Pool", null, new Vector3(-4f + i * 4f, -10f, 4f)).Set("_prefab", FoodPrefab(name, types[i]));
                FoodContainer container = Add<FoodContainer>(name + " Container", null, new Vector3(-4f + i * 4f, 0f, 4f))
                    .Set("_foodDropSpeed", dropSpeed).Set("_pool", pool);
                // The container throws from its own transform. Its stand point is 2 units toward
                // -z, the same spot as the pick area's centre.
                container.Set("_throwPoint", container.transform).Set("_standPoint", Add("Stand Point", container.transform, new Vector3(0f, 0f, -2f)).transform);

                // Each type's delay bar starts inactive on the canvas and shows only for delays of
                // at least 0.1.
                Transform bar = Ui(name + " Delay Bar", Canvas);
                bar.gameObject.SetActive(false);
                ProgressBarView barView = bar.gameObject.AddComponent<ProgressBarView>().Set("_image", bar.gameObject.AddComponent<Image>())
                    .Set("_appearSettings", new AnimationSettings()).Set("_disappearSettings", new AnimationSettings());
                container.gameObject.AddComponent<ThrowDelayPresenter>().Set("_foodContainer", container).Set("_progressBarView", barView)
                    .Set("_minDelayToShow", 0.1f);
                container.gameObject.AddComponent<FoodContainerDropStatePresenter>().Set("_foodContainer", container)
                    .Set("_canDropEffect", Add("Can Drop Effect", container.transform));

                InteractableArea area = Add<InteractableArea>("Pick Area", container.transform, new Vector3(0f, 0f, -2f))
                    .Set("_activationActions", new UnityEvent()).Set("_deactivationActions", new UnityEvent());
                area.gameObject.AddComponent<BoxCollider>().Set("isTrigger", true).size = new Vector3(2f, 2f, 2f);
                // Entering the pick area calls ThrowItems with no arguments, and leaving it calls
                // StopThrowing.
                area.Get<UnityEvent>("_activationActions").AddListener(() => container.ThrowItems());
                area.Get<UnityEvent>("_deactivationActions").AddListener(container.StopThrowing);
                FoodContainers[i] = container;

                Transform counter = Ui($"Carried {name}", Canvas);
                // The counter slides between (0, -100) when shown and (-300, -100) when hidden,
                // 300 units to the side, over 0.2 seconds each way.
                StackedFoodView view = counter.gameObject.AddComponent<StackedFoodView>().Set("_apperedPos", new Vector2(0f, -100f))
                    .Set("_disapperedPos", new Vector2(-300f, -100f))
                    .Set("_appearSettings", new AnimationSettings { Duration = 0.2f, Position = new Vector2(0f, -100f) })
                    .Set("_disappearSettings", new AnimationSettings { Duration = 0.2f, Position = new Vector2(-300f, -100f) });
                // The "+" text prefab is a label created with no parent and marked as a prefab.
                UIFloatTextPresenter floatText = Ui($"{name} Added", counter).gameObject.AddComponent<UIFloatTextPresenter>()
                    .Set("_textPrefab", EngineHost.MarkPrefab(Label($"{name} Plus", null)));
                StackedFoodPresenters[i] = counter.gameObject.AddComponent<StackedFoodPresenter>().Set("_type", types[i])
                    .Set("_stackedFoodView", view).Set("_floatTextPresenter", floatText).Set("_amountField", Label($"{name} Count", counter));
            }

            AverageSatietyCounter = Add<AverageSatietyCounter>("Average Satiety Counter").Set("_countDelay", 0.5f);
            AverageSatietyCounter.gameObject.AddComponent<SatietyCounterInstaller>().Set("_satietyCounter", AverageSatietyCounter);
            // The moods are ordered by satiety percent (30, 60, 100), with visitor modifiers of
            // 0.5, 1 and 1.5.
            MoodController = Add<MoodController>("Mood Controller").Set("MoodChanged", new UnityEvent()).Set("_availableMoods", new[]
            {
                Mood("Sad", 30f, 0.5f), Mood("Calm", 60f, 1f), Mood("Happy", 100f, 1.5f)
            });
            MoodController.gameObject.AddComponent<MoodControllerInstaller>().Set("_moodController", MoodController);

            Transform mood = Ui("Mood", Canvas);
            MoodPresenter = mood.gameObject.AddComponent<MoodPresenter>().Set("_moodIcon", mood.gameObject.AddComponent<Image>())
                .Set("_strength", 10f).Set("_duration", 0.3f);
            Ui("Average Satiety", mood).gameObject.AddComponent<AverageSatityPresenter>().Set("textField", Label("Park Satiety", mood));
        }

        /// <summary>
        /// Each mood gets an icon named after it and a one-sprite emoji array named "&lt;name&gt;
        /// Emoji".
        /// </summary>
        private static Mood Mood(string name, float satietyPercent, float visiterModifier)
            => new Mood().Set("_icon", new Sprite { name = name }).Set("_emoji", new[] { new Sprite { name = name + " Emoji" } })
                .Set("_satietyPercent", satietyPercent).Set("_visiterModifier", visiterModifier);

        /// <summary>A food piece: a kinematic body stacked on carriers, with the joint piece helpers hang it by.</summary>
        private static FoodInfo FoodPrefab(string name, FoodType type)
        {
            // The food piece gets a kinematic Rigidbody and a DroppableItem on its own object. Its
            // "Stack Item" child is marked as a prefab on its own.
            FoodInfo food = Prefab<FoodInfo>(name);
            food.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            food.Set("_type", type).Set("_droppableItem", food.gameObject.AddComponent<DroppableItem>());
            var stackItem = new GameObject("Stack Item");
            stackItem.transform.SetParent(food.transform, false);
            stackItem.AddComponent<StackItem>();
            EngineHost.MarkPrefab(stackItem);
            return food;
        }
    }
}
