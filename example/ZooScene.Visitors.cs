using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

namespace Example
{
    /// <summary>
    /// The visitors: the spawner with its initer, the spawn and exit points, the visitor and VIP pools with their
    /// placeholder prefabs, the visitor count on screen and its record, and their installer.
    /// </summary>
    public partial class ZooScene
    {
        public VisitersSpawner VisitorsSpawner { get; private set; }
        public VisitersIniter VisitorsIniter { get; private set; }
        public VisitersPool VisitorsPool { get; private set; }
        public VisitersPool VipVisitorsPool { get; private set; }
        public VisitersAmountPresenter VisitorsCounter { get; private set; }
        public VisitersAmountRecord VisitorsRecord { get; private set; }
        public Transform VisitorsSpawnPoint { get; private set; }
        public Transform VisitorsExitPoint { get; private set; }

        partial void BuildVisitors()
        {
            // Visitors come in behind the entrance, so they pass its ticket trigger, and leave by the park's left gate.
            VisitorsSpawnPoint = Add("Visitors Spawn Point", null, new Vector3(0f, 0f, -10f)).transform;
            VisitorsExitPoint = Add("Visitors Exit Point", null, new Vector3(-15f, 0f, 2f)).transform;

            VisitorsPool = Add<VisitersPool>("Visitors Pool", null, VisitorsSpawnPoint.position)
                .Set("_prefab", VisitorPrefab<Visiter>("Visitor")).Set("_moneyDropper", MoneyDropper);
            VipVisitorsPool = Add<VisitersPool>("VIP Visitors Pool", null, VisitorsSpawnPoint.position)
                .Set("_prefab", VisitorPrefab<VisiterVIP>("VIP Visitor").Set("_moneyModifier", 2f).Set("_watchModifier", 2f))
                .Set("_moneyDropper", MoneyDropper);

            VisitorsIniter = Add<VisitersIniter>("Visitors Initer").Set("_enclosuresAmountToWatchPerUnlockedEnclosure", new[] { 1, 1, 1 })
                .Set("_exitPoint", VisitorsExitPoint).Set("_spawnPoint", VisitorsSpawnPoint);
            VisitorsSpawner = Add<VisitersSpawner>("Visitors Spawner").Set("VisitersAmountChanged", new UnityEvent())
                .Set("_visitersPerDinoAmount", new[] { 3 }).Set("_spawningDelay", 2f).Set("_unitSpawnDelay", 0.5f)
                .Set("_minMoodIndexForVIP", 2).Set("_maxVisitersAmount", 40).Set("_vipSpawnChance", Shared<UpgradableValue>("VIP Chance"))
                .Set("_visitersIniter", VisitorsIniter).Set("_visitersPool", VisitorsPool).Set("_vipVisitersPool", VipVisitorsPool);

            VisitorsRecord = Add<VisitersAmountRecord>("Visitors Record");
            VisitorsSpawner.gameObject.AddComponent<VisitersInstaller>()
                .Set("_visitersSpawner", VisitorsSpawner).Set("_visitersAmountRecord", VisitorsRecord);

            Transform counter = Ui("Visitors Counter", Canvas);
            VisitorsCounter = counter.gameObject.AddComponent<VisitersAmountPresenter>().Set("textField", Label("Visitors", counter));

            // The scene starts the waves; visitors come once a bought enclosure raises the target above zero.
            VisitorsSpawner.StartSpawning();
        }

        /// <summary>A placeholder visitor: agent, collider, animator, three looks and the mood emoji above its head.</summary>
        private T VisitorPrefab<T>(string name) where T : Visiter
        {
            T visitor = Prefab<T>(name);
            GameObject go = visitor.gameObject;
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<CapsuleCollider>().center = Vector3.up;
            go.AddComponent<Animator>();
            go.AddComponent<VisiterAnimatorController>();
            go.AddComponent<Oscillation>();
            go.AddComponent<ModelRandomiser>().Set("_models", new[] { Add("Look 1", go.transform), Add("Look 2", go.transform), Add("Look 3", go.transform) });

            Transform emoji = Add("Mood Emoji", go.transform, new Vector3(0f, 2.5f, 0f)).transform;
            MoodEmojiShower shower = emoji.gameObject.AddComponent<MoodEmojiShower>()
                .Set("_animation", Add<SkeletonAnimation>("Emoji Animation", emoji)).Set("_moodIcon", Add<SpriteRenderer>("Mood Icon", emoji))
                .Set("_showDelay", new Vector2Int(1, 3)).Set("_showDuration", 0.3f);
            return visitor.Set("_moodEmojiShower", shower).Set("_animationSettings", new PunchAnimationSettings());
        }
    }
}
