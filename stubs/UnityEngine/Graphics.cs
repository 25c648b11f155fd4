// Stand-in for Unity's engine (UnityEngine): rendering-side value holders (Sprite, Shader, Material, renderers,
// ParticleSystem, Camera, Screen, Gizmos). Nothing is drawn; state is kept so scripts can set and read it back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();

        public Shader(string name) { this.name = name; }

        /// <summary>There are no shader assets here: every name resolves to one shared Shader object.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!_byName.TryGetValue(name, out Shader shader)) _byName[name] = shader = new Shader(name);
            return shader;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        internal Renderer owner;

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; _colors["_Color"] = Color.white; }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get; internal set; }

        public void CopyPropertiesFromMaterial(Material source)
        {
            shader = source.shader;
            _colors = new Dictionary<string, Color>(source._colors);
        }

        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out Color v) ? v : new Color(0f, 0f, 0f, 0f);
    }

    /// <summary>
    /// sharedMaterial(s) are the assigned materials; reading material(s) first replaces each one this renderer does not
    /// own yet with a copy named "... (Instance)", so later edits stay on this renderer.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];

        public bool enabled = true;

        public Material sharedMaterial
        {
            get => _materials.Length > 0 ? _materials[0] : null;
            set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; }
        }

        public Material[] sharedMaterials { get => (Material[])_materials.Clone(); private set => _materials = (Material[])(value ?? new Material[0]).Clone(); }

        public Material material
        {
            get => _materials.Length > 0 ? Own(0) : null;
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get { for (int i = 0; i < _materials.Length; i++) Own(i); return (Material[])_materials.Clone(); }
            set => sharedMaterials = value;
        }

        private Material Own(int index)
        {
            Material m = _materials[index];
            if (m == null || m.owner == this) return m;
            return _materials[index] = new Material(m) { name = m.name + " (Instance)", owner = this };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> _weights = new Dictionary<int, float>();

        public float GetBlendShapeWeight(int index) => _weights.TryGetValue(index, out float w) ? w : 0f;
        public void SetBlendShapeWeight(int index, float value) => _weights[index] = value;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    /// <summary>
    /// Tracks playing/emitting state against Time.time: a non-looping system stops emitting after main.duration, and
    /// is stopped once its last particles (living 5 s) have died.
    /// </summary>
    public class ParticleSystem : Component
    {
        private float _emitStart = float.NaN, _emitEnd = float.NaN;
        private float _duration = 5f, _startLifetime = 5f;
        private bool _loop = true;

        public struct MainModule
        {
            private readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public float duration { get => _ps._duration; }
        }

        public MainModule main => new MainModule(this);

        private float EmitStopTime => !float.IsNaN(_emitEnd) ? _emitEnd : _loop ? float.PositiveInfinity : _emitStart + _duration;

        public bool isEmitting => !float.IsNaN(_emitStart) && Time.time < EmitStopTime;
        public bool isPlaying => !float.IsNaN(_emitStart) && (isEmitting || Time.time < EmitStopTime + _startLifetime);
        public bool isStopped => !isPlaying && !isPaused;
        public bool isPaused { get; private set; }

        public void Play(bool withChildren = true)
        {
            isPaused = false;
            if (isEmitting) return;
            _emitStart = Time.time;
            _emitEnd = float.NaN;
            ForChildren(withChildren, ps => ps.Play(false));
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            isPaused = false;
            if (!float.IsNaN(_emitStart))
            {
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear || !isPlaying) _emitStart = float.NaN;
                else _emitEnd = Mathf.Min(EmitStopTime, Time.time);
            }
            ForChildren(withChildren, ps => ps.Stop(false, stopBehavior));
        }

        private void ForChildren(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) return;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                if (ps != this) action(ps);
        }
    }

    /// <summary>Screen size in pixels; the host (or a test) sets it.</summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }

    /// <summary>
    /// Perspective (fieldOfView is vertical, degrees) or orthographic projection from the camera's transform, looking
    /// along its forward axis over the whole screen. Viewport z / screen z is the distance along forward.
    /// </summary>
    public class Camera : Behaviour
    {
        private static readonly List<Camera> _all = new List<Camera>();

        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        public Camera() { _all.Add(this); }

        /// <summary>The first enabled, active camera tagged "MainCamera" (or, untagged, named "Main Camera").</summary>
        public static Camera main
        {
            get
            {
                _all.RemoveAll(c => c == null);
                return _all.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    ?? _all.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("Untagged") && c.gameObject.name == "Main Camera");
            }
        }

        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        private float HalfHeightAt(float depthAlongForward)
            => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depthAlongForward;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = HalfHeightAt(local.z), halfW = halfH * aspect;
            if (halfH == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2f * halfW), 0.5f + local.y / (2f * halfH), local.z);
        }
    }

    /// <summary>Editor-only debug drawing; at runtime it draws nothing.</summary>
    public static class Gizmos
    {
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
