/*
 * Builds the ad rewards: the ad and SDK initialisers, three rewards (satiety, visitors, super
 * helper) each paired with an offer panel, an offer that rotates the visitors and helper
 * presenters, and money stack rewards spawned on a cooldown at three points. Each reward and its
 * presenter hold references to each other. The visitors button calls the reward's Watch, and the
 * helper button calls its presenter's OnClick. Money stack rewards live on a prefab, so their
 * event wiring goes through PrefabListener, which rebuilds each listener by reflection in every
 * copy's Awake. BuildRewards reads Wallet, WadOfMoneyPool and SuperHelperSpawner, and LinkRewards
 * reads VisitorsPool and CameraFollow, so all of these must exist first.
 */
using Gameplay;
using Lonely.AdsManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The ad rewards: the MAX start, RewardsInit and SDKEventsRaiser with their installers; the satiety refill, visitor
    /// burst and super helper rewards with their offers (sliding panels with a watch button); the offer that alternates
    /// visitors and helper; the money stack rewards' spawner, points, cooldown and prefab; the activator.
    /// </summary>
    public partial class ZooScene
    {
        public RewardsInit RewardsInit { get; private set; }
        public SDKEventsRaiser SdkEventsRaiser { get; private set; }
        public RewardsActivator RewardsActivator { get; private set; }
        public SatietyReward SatietyReward { get; private set; }
        public VisitersReward VisitorsReward { get; private set; }
        public SuperHelperReward SuperHelperReward { get; private set; }
        public SatietyRewardPresenter SatietyOffer { get; private set; }
        public VisitersRewardPresenter VisitorsOffer { get; private set; }
        public SuperHelperPresenter SuperHelperOffer { get; private set; }
        public HelperAndVisitersOffer HelperAndVisitorsOffer { get; private set; }
        public MoneyStackRewardSpawner MoneyStackRewardSpawner { get; private set; }
        public MoneyStackRewardSpawnCooldown MoneyStackRewardCooldown { get; private set; }
        public Transform MoneyStackRewardPoints { get; private set; }

        partial void BuildRewards()
        {
            Transform rewards = Add("Rewards").transform;
            RewardsInit = rewards.gameObject.AddComponent<RewardsInit>().Set("_rewardedAdUnitId", "rewarded");
            rewards.gameObject.AddComponent<RewardsInitInstaller>().Set("_rewardsInit", RewardsInit);
            SdkEventsRaiser = rewards.gameObject.AddComponent<SDKEventsRaiser>();
            rewards.gameObject.AddComponent<SDKEventsRaiserInstaller>().Set("_sdkEventsRaiser", SdkEventsRaiser);
            Add<MaxInit>("Max Init").Set("_SDKKey", "zoo-max-sdk-key");

            // Each reward gets its own empty Applied event and a name string. The satiety reward
            // adds 50 and is configured with 0.3 as its average satiety offer level.
            SatietyReward = Add<SatietyReward>("Satiety Reward", rewards).Set("Applied", new UnityEvent()).Set("_rewardName", "satiety")
                .Set("_addSatietyAmount", 50f).Set("_offerAtAvgSatiety", 0.3f);
            VisitorsReward = Add<VisitersReward>("Visitors Reward", rewards).Set("Applied", new UnityEvent()).Set("_rewardName", "visitors")
                .Set("_visitersPerDinoAmount", new[] { 0, 2, 3, 4, 5, 6 }).Set("_spawnDelay", 0.5f);
            SuperHelperReward = Add<SuperHelperReward>("Super Helper Reward", rewards).Set("Applied", new UnityEvent()).Set("_rewardName", "super_helper")
                .Set("_superHelperSpawner", SuperHelperSpawner);

            RewardView satietyView = OfferView("Satiety", "Feed every dino", out Button satietyWatch);
            SatietyOffer = satietyView.gameObject.AddComponent<SatietyRewardPresenter>().Set("_satietyReward", SatietyReward)
                .Set("_rewardView", satietyView).Set("_wallet", Wallet).Set("_count", 50).Set("_tipText", "Feed every dino");
            // The reward and its presenter point at each other, so the reward is created first,
            // the presenter is given it, and the back-reference is filled in afterwards. The
            // visitors and helper pairs follow the same order.
            SatietyReward.Set("_satietyRewardPresenter", SatietyOffer);
            RewardsInit.Set("_rewardScreen", SatietyOffer);

            RewardView visitorsView = OfferView("Visitors", "A crowd of visitors", out Button visitorsWatch);
            VisitorsOffer = visitorsView.gameObject.AddComponent<VisitersRewardPresenter>().Set("_rewardView", visitorsView)
                .Set("_visitersReward", VisitorsReward);
            VisitorsReward.Set("_visitersRewardPresenter", VisitorsOffer);
            visitorsWatch.onClick.AddListener(VisitorsReward.Watch);

            RewardView helperView = OfferView("Super Helper", "The super helper works for you", out Button helperWatch);
            SuperHelperOffer = helperView.gameObject.AddComponent<SuperHelperPresenter>().Set("_superHelperReward", SuperHelperReward)
                .Set("_rewardView", helperView).Set("_tutorialParent", Label("Super Helper First Tip", helperView.transform, "Tap to call him!").gameObject)
                .Set("_commonRewardParent", Label("Super Helper Common Tip", helperView.transform, "For a few minutes").gameObject);
            SuperHelperReward.Set("_superHelperPresenter", SuperHelperOffer);
            helperWatch.onClick.AddListener(SuperHelperOffer.OnClick);

            // The rotating offer holds only the visitors and helper presenters; the satiety
            // presenter goes to RewardsActivator on its own.
            HelperAndVisitorsOffer = Add<HelperAndVisitersOffer>("Helper And Visitors Offer", rewards)
                .Set("_rewardPresenters", new RewardPresenter[] { VisitorsOffer, SuperHelperOffer }).Set("_lifetime", 15f)
                .Set("_defaultCooldown", 20f).Set("_enclosureBuyCooldown", 3f).Set("_dinoGrowCooldown", 3f);

            MoneyStackRewardPoints = Add("Money Stack Reward Points", null, new Vector3(0f, 0f, 12f)).transform;
            // Builds three reward points 8 apart along x: for i = 0, 1 and 2, x is -8, 0 and 8,
            // under a parent 12 units forward of the origin.
            for (int i = 0; i < 3; i++)
                Add($"Money Stack Reward Point {i + 1}", MoneyStackRewardPoints, new Vector3(i * 8f - 8f, 0f, 0f));
            // The spawner is given the prefab built by MoneyStackRewardPrefab, not a scene
            // instance; its per-dino array has three entries, the same count as the points.
            MoneyStackRewardSpawner = Add<MoneyStackRewardSpawner>("Money Stack Reward Spawner", rewards)
                .Set("_moneyStack", MoneyStackRewardPrefab()).Set("_pointsParent", MoneyStackRewardPoints)
                .Set("_wadOfMoneyPool", WadOfMoneyPool).Set("_stacksPerDinoAmount", new[] { 1, 2, 3 });
            MoneyStackRewardCooldown = Add<MoneyStackRewardSpawnCooldown>("Money Stack Reward Cooldown", rewards)
                .Set("_spawner", MoneyStackRewardSpawner).Set("_defaultSpawnCooldown", 30f).Set("_enclosureBuyCooldown", 10f)
                .Set("_dinoAppearCooldown", 10f);

            RewardsActivator = Add<RewardsActivator>("Rewards Activator", rewards).Set("_satietyRewardPresenter", SatietyOffer)
                .Set("_helperAndVisitersOffer", HelperAndVisitorsOffer).Set("_moneyStackRewardSpawn", MoneyStackRewardCooldown)
                .Set("_helperSpawner", SuperHelperSpawner);
        }

        partial void LinkRewards()
        {
            // VisitorsPool must already be set when LinkRewards runs.
            VisitorsReward.Set("_visitersPool", VisitorsPool);

            // The camera shows the entrance, where the visitors of the burst come in.
            CameraAnchor anchor = Add<CameraAnchor>("Visitors Camera Anchor", null, new Vector3(0f, 0f, -10f)).Set("_weight", 100f);
            // The anchor targets its own transform, so this can only be set after the component
            // exists.
            anchor.Set("_anchor", anchor.transform);
            CameraFollow.gameObject.AddComponent<Button>();
            // This object is a child of the visitors reward and ties the anchor, a show duration
            // of 5, the reward and the shared CameraFollow rig together.
            Add<VisitersRewardCameraAnchor>("Visitors Reward Camera", VisitorsReward.transform).Set("_cameraAnchor", anchor)
                .Set("_showDuration", 5f).Set("_visitersReward", VisitorsReward).Set("_cameraFollow", CameraFollow);
        }

        /// <summary>An offer panel in a slot sliding in from the right: the amount, the tip and the watch button.</summary>
        private RewardView OfferView(string name, string tip, out Button watch)
        {
            // Each offer sits in a slot under the canvas. The slot slides between x -200 when
            // shown and x 200 when hidden, over 0.3 each way, and the panel inside it starts
            // inactive.
            Transform slot = Ui(name + " Offer Slot", Canvas);
            StackedFoodView slide = slot.gameObject.AddComponent<StackedFoodView>().Set("_apperedPos", new Vector2(-200f, 0f))
                .Set("_disapperedPos", new Vector2(200f, 0f))
                .Set("_appearSettings", new AnimationSettings { Duration = 0.3f, Position = new Vector2(-200f, 0f) })
                .Set("_disappearSettings", new AnimationSettings { Duration = 0.3f, Position = new Vector2(200f, 0f) });
            Transform panel = Ui(name + " Offer", slot);
            panel.gameObject.SetActive(false);
            // The watch button is returned through the out parameter so the caller can wire it,
            // and the RewardView also holds it as its submit button.
            watch = UiButton($"Watch {name} Ad", panel);
            Label($"Watch {name} Ad Text", watch.transform, "Watch ad");
            // The RewardView gets the amount label with a "+" prefix and an empty postfix, the tip
            // label holding the passed tip, and a multiplier label, all under the panel.
            return panel.gameObject.AddComponent<RewardView>().Set("_appearManager", slide)
                .Set("_text", Label(name + " Reward", panel)).Set("_prefix", "+").Set("_postfix", "").Set("_submit", watch)
                .Set("_tipText", Label(name + " Tip", panel, tip)).Set("_multAmount", Label(name + " Multiplier", panel));
        }

        /// <summary>
        /// A stack the player may fill by watching an ad: an offer area around it shows the amount and the watch
        /// button; the pad in its middle hands the wads to the player, like the entrance stack's pad.
        /// </summary>
        private MoneyStackReward MoneyStackRewardPrefab()
        {
            // On every copy, a 6 by 2 by 6 trigger area around the reward shows the offer panel
            // while something is inside and hides it on exit.
            MoneyStackReward reward = Prefab<MoneyStackReward>("Money Stack Reward");
            GameObject go = reward.gameObject;
            BoxCollider area = go.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(6f, 2f, 6f);
            InteractableCollision areaEvents = go.AddComponent<InteractableCollision>().Set("_triggerEnter", new UnityEvent()).Set("_triggerExit", new UnityEvent());

            MoneyStack stack = Add<MoneyStack>("Reward Money Stack", go.transform, new Vector3(1.5f, 0f, 0f))
                .Set("_wadPickDelay", 0.05f).Set("_jumpHeight", 1f).Set("_duration", 0.3f).Set("Picked", new UnityEvent());
            Transform points = Add("Stack Points", stack.transform).transform;
            // Builds 400 hidden points in a single column, 0.01 apart, so the top point sits 3.99
            // above the stack; unlike the entrance stack, there are no side columns.
            for (int i = 0; i < 400; i++)
                Add($"Point {i}", points, new Vector3(0f, i * 0.01f, 0f)).SetActive(false);
            stack.Set("_pointsParent", points);
            InteractableCollision pad = Add<InteractableCollision>("Reward Money Pad", go.transform)
                .Set("_triggerEnter", new UnityEvent()).Set("_triggerExit", new UnityEvent());
            // The pad is a 1.5 by 2 by 1.5 trigger at the prefab's origin, beside the stack placed
            // 1.5 along x.
            AddMoneyTrigger(pad.gameObject, new Vector3(1.5f, 2f, 1.5f));

            Transform panel = Ui("Money Stack Offer", go.transform);
            panel.gameObject.SetActive(false);
            // The panel scales to zero and is disabled when it disappears.
            ScaleManager appear = panel.gameObject.AddComponent<ScaleManager>().Set("_disableWhenDisappear", true).Set("_disappearedScale", Vector3.zero);
            Button watch = UiButton("Watch Money Stack Ad", panel);
            Label("Watch Money Stack Ad Text", watch.transform, "Watch ad");
            MoneyStackRewardPresenter presenter = go.AddComponent<MoneyStackRewardPresenter>().Set("_appearManager", appear)
                .Set("_moneyStackReward", reward).Set("_rewardField", Label("Money Stack Reward", panel)).Set("_prefix", "+").Set("_postfix", "");

            reward.Set("Applied", new UnityEvent()).Set("_rewardName", "money_stack").Set("_stackRewardPresenter", presenter)
                .Set("_moneyStack", stack).Set("_collider", area).Set("_moniesPerDino", new[] { 20, 40, 60 }).Set("_wadsAmountToSpawn", 4)
                .Set("_appearSettings", new PunchAnimationSettings());
            // Each call stores the source, the event field name, the target component and the
            // method name, so every copy rebuilds the same five listeners against its own parts.
            PrefabListener.Add(areaEvents, "_triggerEnter", presenter.Show);
            PrefabListener.Add(areaEvents, "_triggerExit", presenter.Hide);
            PrefabListener.Add(pad, "_triggerEnter", stack.StartPicking);
            PrefabListener.Add(pad, "_triggerExit", stack.StopPicking);
            PrefabListener.Add(watch, "onClick", reward.Watch);
            return reward;
        }
    }

    /// <summary>
    /// Not Unity's: a prefab's copies keep the event listeners wired in its file, while the stand-in's events hold only
    /// the listeners added at run time. This component carries one such listener into every copy (the references to
    /// the prefab's own parts are remapped to the copy's, as Instantiate does).
    /// </summary>
    public class PrefabListener : MonoBehaviour
    {
        /// <summary>
        /// _source and _event locate the event by component and field name, and _target and _method
        /// name the method to call. All four are serialized, so they are copied along with the
        /// component.
        /// </summary>
        [SerializeField] private Component _source;
        [SerializeField] private string _event;
        [SerializeField] private Component _target;
        [SerializeField] private string _method;

        /// <summary>
        /// The call must be an instance method of a Component, because its Target is cast to
        /// Component. Only the method's name is kept, so it must be public, take no parameters and
        /// have no overloads for GetMethod to find exactly one match.
        /// </summary>
        public static void Add(Component source, string eventField, UnityAction call)
            => source.gameObject.AddComponent<PrefabListener>().Set("_source", source).Set("_event", eventField)
                .Set("_target", (Component)call.Target).Set("_method", call.Method.Name);

        private void Awake()
        {
            // Awake runs once per copy, adding one listener; each time the event fires, the method
            // is looked up by name on the target's runtime type and invoked with no arguments.
            _source.Get<UnityEvent>(_event).AddListener(() => _target.GetType().GetMethod(_method).Invoke(_target, null));
        }
    }
}
