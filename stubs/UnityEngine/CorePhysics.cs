// Stand-in for Unity's engine (UnityEngine, UnityEngine.AI): colliders with simple bounds that send trigger and
// collision messages, rigidbodies moved by their velocity, joints as holders, a straight-line NavMeshAgent and an
// Animator that keeps its parameters and current state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Physics.Simulate drives the code in this file. It moves non-kinematic bodies by their
    /// velocity, then collects the enabled colliders whose object or attached body has a trigger or
    /// collision handler. It tests each pair for overlap and sends Enter or Stay, then sends Exit
    /// for pairs that stopped touching. The set of touching pairs is kept from one call to the
    /// next.
    /// </summary>
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal virtual (Vector3 center, Vector3 extents, float radius) WorldShape()
        {
            Vector3 scale = transform.lossyScale;
            return (transform.TransformPoint(center), new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)) * 0.5f, -1f);
        }

        internal static (Vector3, Vector3, float) Box(Transform transform, Vector3 center, Vector3 size)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)) * 0.5f;
            Quaternion rotation = transform.rotation;
            // Rotated boxes are reduced to world axis-aligned extents, so overlap tests are looser
            // than Unity's, which uses oriented boxes.
            Vector3 ax = rotation * new Vector3(half.x, 0f, 0f), ay = rotation * new Vector3(0f, half.y, 0f), az = rotation * new Vector3(0f, 0f, half.z);
            Vector3 extents = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return (transform.TransformPoint(center), extents, -1f);
        }

        internal bool Overlaps(Collider other)
        {
            var (ca, ea, ra) = WorldShape();
            var (cb, eb, rb) = other.WorldShape();
            if (ra >= 0f && rb >= 0f) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
            if (ra >= 0f) return SphereBox(ca, ra, cb, eb);
            if (rb >= 0f) return SphereBox(cb, rb, ca, ea);
            return Mathf.Abs(ca.x - cb.x) <= ea.x + eb.x && Mathf.Abs(ca.y - cb.y) <= ea.y + eb.y && Mathf.Abs(ca.z - cb.z) <= ea.z + eb.z;
        }

        private static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3 be)
        {
            Vector3 closest = new Vector3(Mathf.Clamp(c.x, bc.x - be.x, bc.x + be.x), Mathf.Clamp(c.y, bc.y - be.y, bc.y + be.y),
                Mathf.Clamp(c.z, bc.z - be.z, bc.z + be.z));
            return (closest - c).sqrMagnitude <= r * r;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override (Vector3, Vector3, float) WorldShape() => Box(transform, center, size);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override (Vector3, Vector3, float) WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return (transform.TransformPoint(center), Vector3.zero, radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))));
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// Capsules are tested here as their bounding box, unlike Unity, which uses the rounded
        /// capsule shape.
        /// </summary>
        internal override (Vector3, Vector3, float) WorldShape() => Box(transform, center, new Vector3(radius * 2f, height, radius * 2f));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
    }

    public class HingeJoint : Joint
    {
        public JointSpring spring;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)>();

        /// <summary>Moves free bodies by their velocity, then sends Enter, Stay and Exit for overlapping pairs.</summary>
        internal static void Simulate(float step)
        {
            var colliders = new List<(Collider collider, Rigidbody body, bool listens)>();
            EngineHost.SceneCache scene = EngineHost.Scene();
            // Bodies only move by their velocity: useGravity is ignored and overlapping bodies are
            // never pushed apart, unlike Unity, which applies gravity and resolves contacts.
            foreach (Rigidbody body in scene.bodies)
                if (!body.isKinematic && body.velocity != Vector3.zero && body.gameObject.activeInHierarchy)
                    body.transform.position += body.velocity * step;
            foreach (Collider collider in scene.colliders)
            {
                if (!collider.enabled || !collider.gameObject.activeInHierarchy) continue;
                GameObject go = collider.gameObject;
                Rigidbody attached = collider.attachedRigidbody;
                bool listens = Listens(go) || attached != null && attached.gameObject != go && Listens(attached.gameObject);
                colliders.Add((collider, attached, listens));
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.body == null && b.body == null || !a.listens && !b.listens) continue;
                    if (a.body != null && a.body == b.body) continue;
                    if (!a.collider.Overlaps(b.collider)) continue;
                    var pair = a.collider.GetInstanceID() < b.collider.GetInstanceID() ? (a.collider, b.collider) : (b.collider, a.collider);
                    now.Add(pair);
                    Dispatch(pair, Touching.Contains(pair) ? "Stay" : "Enter");
                }
            }
            foreach ((Collider, Collider) pair in Touching.Where(p => !now.Contains(p)).ToList())
                if (Alive(pair.Item1) && Alive(pair.Item2)) Dispatch(pair, "Exit");
            Touching.Clear();
            Touching.UnionWith(now);
        }

        private static bool Alive(Collider collider) => collider != null && collider.enabled && collider.gameObject.activeInHierarchy;

        /// <summary>
        /// An object whose only handler is OnCollisionStay does not count as listening here,
        /// whereas Unity still sends it that message.
        /// </summary>
        private static bool Listens(GameObject go) => go.components.OfType<MonoBehaviour>().Any(b =>
            EngineHost.Handles(b, "OnTriggerEnter") || EngineHost.Handles(b, "OnTriggerStay") || EngineHost.Handles(b, "OnTriggerExit")
            || EngineHost.Handles(b, "OnCollisionEnter") || EngineHost.Handles(b, "OnCollisionExit"));

        private static void Dispatch((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Notify(pair.a, pair.b, trigger, phase);
            Notify(pair.b, pair.a, trigger, phase);
        }

        private static void Notify(Collider self, Collider other, bool trigger, string phase)
        {
            object argument = trigger ? other : new Collision { collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            EngineHost.Send(self.gameObject, message, argument);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) EngineHost.Send(body.gameObject, message, argument);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public int shortNameHash => Animator.StringToHash(name ?? "");
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private string _state;

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            Names[hash] = name;
            return hash;
        }

        private static string Name(int hash) => Names.TryGetValue(hash, out string name) ? name : hash.ToString();

        public void SetFloat(string name, float value) => _parameters[name] = value;
        public void SetFloat(int id, float value) => SetFloat(Name(id), value);
        public float GetFloat(string name) => _parameters.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetBool(int id, bool value) => SetBool(Name(id), value);
        public bool GetBool(string name) => _parameters.TryGetValue(name, out object v) && (bool)v;
        public void SetTrigger(string name) => _parameters[name] = true;
        public void SetTrigger(int id) => SetTrigger(Name(id));
        /// <summary>
        /// The weight is discarded in this stub; Unity keeps a weight for each layer.
        /// </summary>
        public void SetLayerWeight(int layer, float weight) { }

        /// <summary>
        /// Layer and normalizedTime are ignored, and the state changes only through Play, while
        /// Unity's state machine also moves on triggers and transitions.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            _state = stateName;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => Play(Name(stateNameHash), layer, normalizedTime);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { name = _state };
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight to its destination at its speed: there is no navmesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 _destination;
        private Vector3? _nextPosition;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool autoBraking = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public bool isStopped;
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity { get; private set; }

        public Vector3 nextPosition
        {
            get => _nextPosition ?? transform.position;
            set => _nextPosition = value;
        }

        public Vector3 destination { get => hasPath ? _destination : transform.position; set => SetDestination(value); }
        public float remainingDistance => hasPath ? Vector3.Distance(nextPosition, _destination) : 0f;

        /// <summary>
        /// This always succeeds and pathPending is always false, whereas Unity can fail to find a
        /// path off the navmesh and computes paths asynchronously.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = desiredVelocity = Vector3.zero;
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (updatePosition) _nextPosition = transform.position;
            Vector3 from = nextPosition;
            Vector3 toTarget = _destination - from;
            if (!hasPath || isStopped || toTarget.magnitude <= Mathf.Max(stoppingDistance, 1e-4f) || deltaTime <= 0f)
            {
                velocity = desiredVelocity = Vector3.zero;
                return;
            }
            float step = Mathf.Min(speed * deltaTime, toTarget.magnitude);
            desiredVelocity = toTarget.normalized * speed;
            Vector3 to = from + toTarget.normalized * step;
            velocity = (to - from) / deltaTime;
            _nextPosition = to;
            if (updatePosition) transform.position = to;
            Vector3 flat = new Vector3(toTarget.x, 0f, toTarget.z);
            if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
