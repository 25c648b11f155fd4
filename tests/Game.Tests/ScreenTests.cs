using DG.Tweening;
using Example;
using Facebook.Unity;
using Lofelt.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void TheVibrationButtonFlipsTheSettingAndARestartKeepsIt()
        {
            ZooScene scene = Run.NewGame();
            Assert.True(VibrationController.IsEnabled);
            Assert.Contains("Vibration: [Vibration On]", Run.Commands(scene, "wait 0.1"));

            Assert.Contains("Vibration: [Vibration Off]", Run.Commands(scene, "tap Vibration"));
            Assert.False(VibrationController.IsEnabled);

            scene = Run.Restart();
            Assert.False(VibrationController.IsEnabled);
            Assert.Contains("Vibration: [Vibration Off]", Run.Commands(scene, "wait 0.1"));
            Assert.Contains("Vibration: [Vibration On]", Run.Commands(scene, "tap Vibration"));
        }

        [Fact]
        public void AHapticWithinTheBufferOrWhileDisabledIsSkipped()
        {
            Run.NewGame();
            VibrationController.PlayLight();
            VibrationController.PlayMedium();
            Assert.Equal(1, HapticController.PlayCount);
            Assert.Equal(HapticPatterns.PresetType.LightImpact, HapticController.LastPlayed);

            EngineHost.Step(0.1f);
            VibrationController.PlayMedium();
            Assert.Equal(2, HapticController.PlayCount);

            VibrationController.Toggle();
            EngineHost.Step(0.1f);
            VibrationController.PlayLight();
            Assert.Equal(2, HapticController.PlayCount);
        }

        [Fact]
        public void TheStartInitialisesFacebookFitsTheSafeAreaAndActivatesOnResume()
        {
            ZooScene scene = Run.NewGame();
            Assert.True(FB.IsInitialized);
            Assert.Equal(1, FB.ActivateAppCount);
            RectTransform area = (RectTransform)scene.SafeArea.transform;
            Assert.Equal((Vector2.zero, Vector2.one), (area.anchorMin, area.anchorMax));

            Run.Commands(scene, "pause", "resume");
            Assert.Equal(2, FB.ActivateAppCount);
        }

        [Fact]
        public void ACounterCountsToItsTargetTintedByDirection()
        {
            Run.NewGame();
            GameObject go = Inactive("Counter");
            Text text = go.AddComponent<Text>();
            var counter = go.AddComponent<TextCounter>().Set("textField", text).Set("addColor", Color.green).Set("substractColor", Color.red);
            go.SetActive(true);

            counter.PrintCounter(10);
            EngineHost.Step(0.5f);
            Assert.Equal(Color.green, text.color);
            Assert.InRange(int.Parse(text.text), 1, 9);
            EngineHost.Step(0.6f);
            Assert.Equal(("10", Color.white), (text.text, text.color));

            counter.PrintCounter(4);
            EngineHost.Step(0.5f);
            Assert.Equal(Color.red, text.color);
            EngineHost.Step(0.6f);
            Assert.Equal("4", text.text);
        }

        [Fact]
        public void ABarFillsToItsTargetAndPunchesAtTheEnd()
        {
            Run.NewGame();
            GameObject go = Inactive("Bar");
            Image image = go.AddComponent<Image>();
            var bar = go.AddComponent<ProgressBarView>().Set("_image", image).Set("_ease", AnimationCurve.Linear(0f, 0f, 1f, 1f))
                .Set("_completePunchStrength", 0.2f).Set("_punchDuration", 0.5f);
            go.SetActive(true);

            bar.PrintProgress(0f, 0.8f, 1f);
            EngineHost.Step(0.5f);
            Assert.InRange(image.fillAmount, 0.3f, 0.5f);
            EngineHost.Step(0.6f);
            Assert.Equal(0.8f, image.fillAmount, 3);
            Assert.Equal(1, DOTween.Kill(go.transform));
        }

        [Fact]
        public void ScaleAndSlideManagersReachTheirStatesAndDeactivateWhenAsked()
        {
            Run.NewGame();
            GameObject scaled = Inactive("Scaled");
            var scale = scaled.AddComponent<ScaleManager>().Set("_disableWhenDisappear", true);
            GameObject slid = new GameObject("Slid", typeof(RectTransform));
            slid.SetActive(false);
            var slide = slid.AddComponent<SlideManager>().Set("_disappearedPosition", new Vector2(500f, 300f)).Set("_disableWhenDisappear", true);
            foreach (AppearManager manager in new AppearManager[] { scale, slide })
                manager.Set("_appearingCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)).Set("_appearingDuration", 0.5f)
                    .Set("_disappearingCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)).Set("_disappearingDuration", 0.5f);
            scaled.SetActive(true);
            slid.SetActive(true);

            scale.Disable(0f);
            slide.Disable(0f);
            EngineHost.Step(0.25f);
            Assert.InRange(scaled.transform.localScale.x, 0.2f, 0.8f);
            EngineHost.Step(0.4f);
            Assert.Equal((Vector3.zero, false), (scaled.transform.localScale, scaled.activeSelf));
            Assert.Equal((new Vector2(500f, 300f), false), (((RectTransform)slid.transform).anchoredPosition, slid.activeSelf));

            scale.Enable(0f);
            slide.Enable(0f);
            EngineHost.Step(0.6f);
            Assert.Equal((Vector3.one, true), (scaled.transform.localScale, scaled.activeSelf));
            Assert.Equal((Vector2.zero, true), (((RectTransform)slid.transform).anchoredPosition, slid.activeSelf));
        }

        [Fact]
        public void OneTabIsActiveAtATimeAndItsButtonShowsIt()
        {
            Run.NewGame();
            var on = new Sprite();
            GameObject go = Inactive("Tabs");
            var tabs = new Tab[3];
            for (int i = 0; i < 3; i++)
            {
                var button = new GameObject("Tab Button").AddComponent<TabButton>().Set("_buttonImage", new GameObject().AddComponent<Image>())
                    .Set("_activeSprite", on).Set("_inactiveSprite", new Sprite());
                tabs[i] = new GameObject("Tab").AddComponent<Tab>().Set("_tabButton", button);
            }
            go.AddComponent<TabsController>().Set("_tabs", tabs);
            go.SetActive(true);
            Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(tabs, t => t.gameObject.activeSelf));

            tabs[2].OnClicked();
            Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(tabs, t => t.gameObject.activeSelf));
            Assert.Same(on, tabs[2].Get<TabButton>("_tabButton").Get<Image>("_buttonImage").sprite);
        }

        [Fact]
        public void AWorldMarkerShowsWithinRangeAndHidesBeyond()
        {
            ZooScene scene = Run.NewGame();
            GameObject go = Inactive("Marker");
            go.transform.position = new Vector3(0f, 0f, 20f);
            GameObject view = new GameObject("View");
            view.transform.SetParent(go.transform);
            var appear = view.AddComponent<ScaleManager>().Set("_disableWhenDisappear", true);
            var marker = go.AddComponent<WorldMarker>().Set("textField", go.AddComponent<Text>()).Set("_appear", appear).Set("_distanceToShow", 3f);
            marker.Init(scene.Player);
            go.SetActive(true);

            EngineHost.StepFrames(2);
            Assert.False(view.activeSelf);
            scene.Player.transform.position = new Vector3(0f, 0f, 18f);
            EngineHost.StepFrames(2);
            Assert.True(view.activeSelf);
        }

        [Fact]
        public void APoolReusesAnInactiveObjectAndPreparesNewOnesToo()
        {
            Run.NewGame();
            var pool = new GameObject("Pool").AddComponent<CountingPool>().Set("_prefab", ZooScene.Prefab<BoxCollider>("Item").transform);
            EngineHost.StepFrames(1);

            Transform first = pool.GetObject();
            first.gameObject.SetActive(false);
            Assert.Same(first, pool.GetObject());
            Assert.NotSame(first, pool.GetObject());
            Assert.Equal(3, pool.Prepared);
        }

        private class CountingPool : ObjectsPool<Transform>
        {
            public int Prepared;
            public override void OnGetObject(Transform obj)
            {
                Prepared++;
                obj.gameObject.SetActive(true);
            }
        }

        private static GameObject Inactive(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            return go;
        }
    }
}
