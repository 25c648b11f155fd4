/*
 * Builds the scene parts every screen shares: a safe-area root under the canvas that holds the
 * vibration button, the vibration controller, an SDK object carrying DontDestroy and the Facebook
 * initialiser, and the ground and water renderers with their materials, all made from the Standard
 * shader.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using YG;

namespace Example
{
    /// <summary>What every screen shares: the safe area, the vibration button and setting, the SDK objects, materials.</summary>
    public partial class ZooScene
    {
        public SafeArea SafeArea { get; private set; }
        public VibrationToggle VibrationToggle { get; private set; }
        public Button VibrationButton { get; private set; }
        public Sprite VibrationOnSprite { get; } = new Sprite { name = "Vibration On" };
        public Sprite VibrationOffSprite { get; } = new Sprite { name = "Vibration Off" };
        public MaterialsUpdater GroundMaterials { get; private set; }

        partial void BuildScreen()
        {
            SafeArea = Ui("Safe Area", Canvas).gameObject.AddComponent<SafeArea>();

            Add<VibrationController>("Vibration Controller");
            VibrationButton = UiButton("Vibration", SafeArea.transform);
            // The toggle swaps the button's own Image between the on and off sprites, and the
            // click listener below calls Toggle.
            VibrationToggle = VibrationButton.gameObject.AddComponent<VibrationToggle>()
                .Set("_stateImage", VibrationButton.GetComponent<Image>())
                .Set("_enabledSprite", VibrationOnSprite).Set("_disabledSprite", VibrationOffSprite)
                .Set("_punchAnimationSettings", new PunchAnimationSettings());
            VibrationButton.onClick.AddListener(VibrationToggle.Toggle);

            Add<DontDestroy>("SDK").gameObject.AddComponent<FacebookInit>();

            // Shader.Find returns null when the Standard shader is not included in the build, and
            // every material below is made from it.
            Shader shader = Shader.Find("Standard");
            var ground = Add<MeshRenderer>("Ground");
            // The ground has two presets, low and high quality, each a separate material, and
            // MaterialsUpdater is given the ground renderer along with them.
            GroundMaterials = ground.gameObject.AddComponent<MaterialsUpdater>().Set("_renderer", ground).Set("_presets", new[]
            {
                new MaterialsPreset { Level = MaterialsQuality.Low, Material = new Material(shader) { name = "Ground Low" } },
                new MaterialsPreset { Level = MaterialsQuality.High, Material = new Material(shader) { name = "Ground High" } },
            });

            // The water sits 0.1 below the origin and 20 units forward with one material; Water is
            // given its renderer, a target offset of (1, 0) and a speed of 0.1.
            var water = Add<MeshRenderer>("Water", null, new Vector3(0f, -0.1f, 20f));
            water.materials = new[] { new Material(shader) { name = "Water" } };
            water.gameObject.AddComponent<Water>().Set("_renderer", water).Set("_targetOffset", new Vector2(1f, 0f)).Set("_speed", 0.1f);
        }
    }
}
