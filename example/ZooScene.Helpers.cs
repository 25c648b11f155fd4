/*
 * BuildHelpers lays out a shared spawn point and six stand points. It adds one food target per
 * enclosure and one money point in front of each enclosure, then creates the food, money and super
 * helper spawners. The three spawners share the spawn point and stand points, and the money and
 * super spawners share the money points and the money stack's stop point. It reads Enclosures,
 * MoneyStack, WadOfMoneyPool and Root, so those must already be built. Each prefab builder gives
 * its helper a NavMeshAgent and its own shared upgradable values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The helpers: the food helpers' spawner with its feeding targets (one per pen), the money helpers' spawner with
    /// the money points in front of the pens, the stand points where idle helpers wait, the super helper's spawner,
    /// and the three helper prefabs (blank models with their agents, stackers, pickers and markers).
    /// </summary>
    public partial class ZooScene
    {
        public FoodHelperSpawner FoodHelperSpawner { get; private set; }
        public FoodHelperTargetsDistributor FoodHelperTargets { get; private set; }
        public MoneyHelpersSpawner MoneyHelpersSpawner { get; private set; }
        public SuperHelperSpawner SuperHelperSpawner { get; private set; }
        public StandPoints HelperStandPoints { get; private set; }
        public MoneyHelperPoint[] MoneyHelperPoints { get; private set; }
        public UpgradableValue FoodHelpersAmount { get; private set; }
        public UpgradableValue MoneyHelpersAmount { get; private set; }

        partial void BuildHelpers()
        {
            // Both amounts are fetched as shared values, with no base value set here.
            FoodHelpersAmount = Shared<UpgradableValue>("Food Helpers Amount");
            MoneyHelpersAmount = Shared<UpgradableValue>("Money Helpers Amount");
            // All three spawners use this one point at (-14, 0, -6).
            Transform spawnPoint = Add("Helpers Spawn Point", null, new Vector3(-14f, 0f, -6f)).transform;

            Transform standParent = Add("Helper Stand Points", null, new Vector3(-14f, 0f, -2f)).transform;
            // Six points at local x 0 to 7.5, 1.5 apart, under a parent at (-14, 0, -2).
            for (int i = 0; i < 6; i++)
                Add($"Helper Stand Point {i}", standParent, new Vector3(i * 1.5f, 0f, 0f));
            HelperStandPoints = standParent.gameObject.AddComponent<StandPoints>().Set("_pointsParent", standParent);

            FoodHelperTargets = Add<FoodHelperTargetsDistributor>("Food Helper Targets");
            // Each target sits at its enclosure's world position and is named after it, for
            // example "Enclosure 1 Target".
            foreach (Enclosure enclosure in Enclosures)
                Add<FoodHelperTarget>(enclosure.name + " Target", FoodHelperTargets.transform, enclosure.transform.position)
                    .Set("_enclosure", enclosure);

            FoodHelperSpawner = Add<FoodHelperSpawner>("Food Helper Spawner").Set("_helperPrefab", FoodHelperPrefab())
                .Set("_targetsDistributor", FoodHelperTargets).Set("_standPoints", HelperStandPoints).Set("_foodContainersParent", Root)
                .Set("_spawnPoint", spawnPoint).Set("_foodHelpersAmount", FoodHelpersAmount);

            // The money points lie where the visitors watching a pen drop their money: they stop short of its view points.
            Transform moneyPoints = Add("Money Helper Points").transform;
            // Point i is pen i's position plus (0, 0, -6.5). For the first pen, (-10, 0, 10) gives
            // (-10, 0, 3.5), 2.5 units past its view point row at z 6.
            MoneyHelperPoints = new MoneyHelperPoint[Enclosures.Length];
            for (int i = 0; i < Enclosures.Length; i++)
            {
                MoneyHelperPoints[i] = Add<MoneyHelperPoint>($"Money Point {i + 1}", moneyPoints, Enclosures[i].transform.position + new Vector3(0f, 0f, -6.5f));
                // Each money point gets a trigger of 7 by 2 by 4.
                AddMoneyTrigger(MoneyHelperPoints[i].gameObject, new Vector3(7f, 2f, 4f));
            }
            // The stop point is 2 units to the -x side of the money stack and is shared by both
            // money-collecting spawners.
            Transform stopPoint = Add("Money Stack Stop Point", MoneyStack.transform, new Vector3(-2f, 0f, 0f)).transform;

            MoneyHelpersSpawner = Add<MoneyHelpersSpawner>("Money Helpers Spawner").Set("_helperPrefab", MoneyHelperPrefab())
                .Set("_spawnPoint", spawnPoint).Set("_standPoints", HelperStandPoints).Set("_patrolPointsParent", moneyPoints)
                .Set("_moneyStack", MoneyStack).Set("_moneyStackStopPoint", stopPoint).Set("_wadOfMoneyPool", WadOfMoneyPool)
                .Set("_moneyHelpersAmount", MoneyHelpersAmount);

            // The super helper spawner has a lifetime of 1. It reuses the food targets, stand
            // points, money points and stop point given to the other two spawners.
            SuperHelperSpawner = Add<SuperHelperSpawner>("Super Helper Spawner").Set("_lifetime", 1f)
                .Set("_superHelperPrefab", SuperHelperPrefab()).Set("_wadOfMoneyPool", WadOfMoneyPool).Set("_foodContainersParent", Root)
                .Set("_spawnPoint", spawnPoint).Set("_standPoints", HelperStandPoints).Set("_targetsDistributor", FoodHelperTargets)
                .Set("_patrolPointsParent", moneyPoints).Set("_moneyStack", MoneyStack).Set("_moneyStackStopPoint", stopPoint);
        }

        private FoodHelper FoodHelperPrefab()
        {
            FoodHelper helper = Prefab<FoodHelper>("Food Helper");
            GameObject go = helper.gameObject;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<VisiterAnimatorController>();
            // The food helper's stack has an effective offset of 0.3 and draws its capacity from
            // "Food Helper Capacity", base 4.
            HelperFoodStacker stacker = go.AddComponent<HelperFoodStacker>().Set("_root", Add("Food Stack", go.transform, new Vector3(0f, 1f, -0.5f)).transform)
                .Set("_effectiveStackOffset", 0.3f).Set("_upgradableCapacity", Shared<UpgradableValue>("Food Helper Capacity").Set("_baseValue", 4f));
            FoodThrower thrower = go.AddComponent<FoodThrower>().Set("_stacker", stacker).Set("_throwSpeed", 3f);
            // The delays are 0.2 to get food, 0.6 after receiving it and 0.3 after dropping it.
            // Speed comes from the shared "Food Helper Speed" value.
            return helper.Set("_animator", go.AddComponent<Animator>()).Set("_foodStacker", stacker).Set("_foodThrower", thrower)
                .Set("_getFoodDelay", 0.2f).Set("_delayAfterFoodRecieve", 0.6f).Set("_delayAfterFoodDrop", 0.3f)
                .Set("_upgradableSpeed", Shared<UpgradableValue>("Food Helper Speed").Set("_baseValue", 4f).Set("_maxValue", 2f));
        }

        private MoneyHelper MoneyHelperPrefab()
        {
            MoneyHelper helper = Prefab<MoneyHelper>("Money Helper");
            GameObject go = helper.gameObject;
            go.AddComponent<NavMeshAgent>();
            // The animator is added inside the same expression that hands it to the animation
            // controller.
            go.AddComponent<MoneyHelperAnimController>().Set("_animator", go.AddComponent<Animator>());
            Add<HelperFollowSphere>("Follow Sphere", go.transform, new Vector3(0f, 1f, 1f));
            Transform bagpack = Add("Bagpack", go.transform, new Vector3(0f, 1f, -0.5f)).transform;
            // The picker is a child object with a trigger sphere of radius 3.5. Its WadPicked
            // event is created here.
            Add<HelperMoneyPicker>("Money Picker", go.transform).Set("WadPicked", new UnityEvent<WadOfMoney>()).Set("_moneyHelper", helper)
                .Set("_pullingSpeed", 6f).Set("_acceleration", 20f).gameObject.AddComponent<SphereCollider>().Set("isTrigger", true).radius = 3.5f;
            MoneyHelperCollectPresenter presenter = go.AddComponent<MoneyHelperCollectPresenter>()
                .Set("_bagpack", bagpack.gameObject.AddComponent<SkinnedMeshRenderer>()).Set("_bagpackTweenSettings", new AnimationSettings { Duration = 0.2f })
                .Set("_marker", HelperMarker("Money Helper", go.transform));
            // Money is dropped at the backpack, 2 to 5 wads at a time. Capacity comes from "Money
            // Helper Capacity", base 10.
            return helper.Set("_dropPoint", bagpack).Set("_wadMoneyDropAmount", new Vector2Int(2, 5)).Set("_collectSpeedModify", 1f)
                .Set("_collectPresenter", presenter).Set("_upgradableCapacity", Shared<UpgradableValue>("Money Helper Capacity").Set("_baseValue", 10f))
                .Set("_upgradableSpeed", Shared<UpgradableValue>("Money Helper Speed"));
        }

        private SuperHelper SuperHelperPrefab()
        {
            SuperHelper helper = Prefab<SuperHelper>("Super Helper");
            GameObject go = helper.gameObject;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<VisiterAnimatorController>();
            // The super helper also carries a Player component and a player-style stacker, whose
            // capacity comes from "Super Helper Food Capacity", base 6.
            go.AddComponent<Player>();
            PlayerFoodStacker stacker = go.AddComponent<PlayerFoodStacker>().Set("_root", Add("Food Stack", go.transform, new Vector3(0f, 1f, -0.5f)).transform)
                .Set("_secondaryParent", Add("Food Stack 2", go.transform, new Vector3(0.5f, 1f, -0.5f)).transform)
                .Set("_capacity", Shared<UpgradableValue>("Super Helper Food Capacity").Set("_baseValue", 6f));
            FoodThrower thrower = go.AddComponent<FoodThrower>().Set("_stacker", stacker).Set("_throwSpeed", 3f);

            MoneyStack stack = Add<MoneyStack>("Super Helper Money Stack", go.transform, new Vector3(0f, 1f, -0.5f))
                .Set("_wadPickDelay", 0.05f).Set("_jumpHeight", 0.5f).Set("_duration", 0.2f).Set("Picked", new UnityEvent());
            Transform points = Add("Stack Points", stack.transform).transform;
            // 100 inactive points stacked 0.1 apart, from 0 to 9.9 units up.
            for (int i = 0; i < 100; i++)
                Add($"Point {i}", points, new Vector3(0f, i * 0.1f, 0f)).SetActive(false);
            stack.Set("_pointsParent", points);
            SuperHelperMoneyPicker picker = Add<SuperHelperMoneyPicker>("Money Picker", go.transform).Set("WadPicked", new UnityEvent<WadOfMoney>())
                .Set("_superHelper", helper).Set("_moneyStack", stack);
            // The super helper's picker radius is 2.5, smaller than the money helper's 3.5.
            picker.gameObject.AddComponent<SphereCollider>().Set("isTrigger", true).radius = 2.5f;
            SuperHelperCollectPresenter presenter = go.AddComponent<SuperHelperCollectPresenter>().Set("_marker", HelperMarker("Super Helper", go.transform));

            // Its Exited event is created here. Money is dropped 2 to 4 wads at a time, 0.1 apart,
            // at a point 1 unit ahead.
            return helper.Set("Exited", new UnityEvent()).Set("_animator", go.AddComponent<Animator>()).Set("_maxSatietyServe", 90f)
                .Set("_foodStacker", stacker).Set("_foodThrower", thrower).Set("_dropPoint", Add("Drop Point", go.transform, new Vector3(0f, 0f, 1f)).transform)
                .Set("_wadMoneyDropAmount", new Vector2Int(2, 4)).Set("_dropMoneyDelay", 0.1f).Set("_collectPresenter", presenter)
                .Set("_moneyPicker", picker).Set("_speed", 4f)
                .Set("_upgradableMoneyCapacity", Shared<UpgradableValue>("Super Helper Capacity").Set("_baseValue", 5f))
                .Set("_upgradableSpeed", Shared<UpgradableValue>("Super Helper Speed").Set("_baseValue", 4f));
        }

        /// <summary>The count and fill bar over a helper, shown while the player is near.</summary>
        private WorldMarkerWithProgress HelperMarker(string name, Transform helper)
        {
            // The marker sits 2.5 units above the helper. Its UI view carries the load bar and
            // label and appears within 6 units.
            GameObject marker = Add(name + " Marker", helper, new Vector3(0f, 2.5f, 0f));
            Transform view = Ui(name + " Marker View", marker.transform);
            ScaleManager appear = view.gameObject.AddComponent<ScaleManager>().Set("_disableWhenDisappear", true).Set("_disappearedScale", Vector3.zero);
            Transform bar = Ui(name + " Load Bar", view);
            ProgressBarView barView = bar.gameObject.AddComponent<ProgressBarView>().Set("_image", bar.gameObject.AddComponent<Image>())
                .Set("_appearSettings", new AnimationSettings()).Set("_disappearSettings", new AnimationSettings());
            return marker.AddComponent<WorldMarkerWithProgress>().Set("textField", Label(name + " Load", view)).Set("_icon", view.gameObject.AddComponent<Image>())
                .Set("_appear", appear).Set("_distanceToShow", 6f).Set("_progressBarView", barView);
        }
    }
}
