using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Example
{
    /// <summary>
    /// Builds the zoo scene in code, as Unity's scene file would hold it: objects, components, serialized values,
    /// event wiring and prefabs. Each part of the game adds its objects in its own file (ZooScene.*.cs).
    /// </summary>
    public partial class ZooScene
    {
        public Transform Root { get; private set; }
        public Transform Canvas { get; private set; }

        /// <summary>Builds the scene and loads it (Awake, OnEnable), as starting the app does.</summary>
        public static ZooScene Load()
        {
            // The start seeds the random generator, so a typed run plays the same each time.
            Random.InitState(14);
            ZooScene scene = Build();
            EngineHost.LoadScene();
            scene.NameBuyButtons();
            return scene;
        }

        public static ZooScene Build()
        {
            EngineHost.Reset();
            var scene = new ZooScene();
            scene.Root = new GameObject("Zoo").transform;
            new GameObject("SceneContext").AddComponent<SceneContext>();
            scene.Canvas = scene.Ui("Canvas", null);
            scene.Canvas.gameObject.AddComponent<Canvas>();
            scene.BuildParts();
            return scene;
        }

        public void Joystick(Vector2 direction) => OnJoystick(direction);

        partial void OnJoystick(Vector2 direction);

        // Each area builds its objects in order, then links to the objects of later areas.
        private void BuildParts()
        {
            BuildPlayer();
            BuildScreen();
            BuildMoney();
            BuildEnclosures();
            BuildFood();
            BuildEggs();
            BuildVisitors();
            BuildHelpers();
            BuildShops();
            BuildRewards();
            BuildTutorial();
            LinkPlayer();
            LinkScreen();
            LinkMoney();
            LinkEnclosures();
            LinkFood();
            LinkEggs();
            LinkVisitors();
            LinkHelpers();
            LinkShops();
            LinkRewards();
            LinkTutorial();
        }

        partial void BuildPlayer();
        partial void BuildScreen();
        partial void BuildMoney();
        partial void BuildEnclosures();
        partial void BuildFood();
        partial void BuildEggs();
        partial void BuildVisitors();
        partial void BuildHelpers();
        partial void BuildShops();
        partial void BuildRewards();
        partial void BuildTutorial();
        partial void LinkPlayer();
        partial void LinkScreen();
        partial void LinkMoney();
        partial void LinkEnclosures();
        partial void LinkFood();
        partial void LinkEggs();
        partial void LinkVisitors();
        partial void LinkHelpers();
        partial void LinkShops();
        partial void LinkRewards();
        partial void LinkTutorial();

        private readonly Dictionary<string, ScriptableObject> _shared = new Dictionary<string, ScriptableObject>();

        /// <summary>One asset per name, whichever part asks first (as assets shared by several scene objects).</summary>
        public T Shared<T>(string name) where T : ScriptableObject
        {
            if (!_shared.TryGetValue(name, out ScriptableObject asset)) _shared[name] = asset = Asset<T>(name);
            return (T)asset;
        }

        public GameObject Add(string name, Transform parent = null, Vector3 position = default)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent ?? Root, false);
            go.transform.localPosition = position;
            return go;
        }

        public T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component
            => Add(name, parent, position).AddComponent<T>();

        public Transform Ui(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go.transform;
        }

        public Text Label(string name, Transform parent, string text = "")
        {
            Text label = Ui(name, parent).gameObject.AddComponent<Text>();
            label.text = text;
            return label;
        }

        public Button UiButton(string name, Transform parent)
        {
            GameObject go = Ui(name, parent).gameObject;
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        /// <summary>A prefab: kept out of the scene, a source for Instantiate.</summary>
        public static T Prefab<T>(string name) where T : Component => EngineHost.MarkPrefab(new GameObject(name).AddComponent<T>());

        public static T Asset<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }
    }
}
