// Stand-in for the Unity engine's 3D physics: box colliders as world-space axis-aligned boxes,
// rigidbodies moved by their velocity each fixed step, push-out from static colliders, knock-away
// between bodies, collision/trigger messages, Linecast and layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    public abstract class Collider : Component
    {
        [NonSerialized] internal readonly int id;
        [NonSerialized] internal Vector3 min;
        [NonSerialized] internal Vector3 max;
        [NonSerialized] internal Rigidbody body;
        public bool enabled = true;
        public bool isTrigger;

        public Collider()
        {
            id = Physics.Add(this);
        }

        public Rigidbody attachedRigidbody
        {
            get { return gameObject == null ? null : GetComponentInParent<Rigidbody>(); }
        }

        internal bool Live
        {
            get { return enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; }
        }

        /// <summary>Works out the world-space axis-aligned box into min/max.</summary>
        internal abstract void UpdateBounds();

        /// <summary>
        /// The result is the world axis-aligned box that encloses the rotated, scaled local box, so
        /// a rotated BoxCollider touches more than in Unity, which collides with the oriented box
        /// itself.
        /// </summary>
        internal void SetBox(Vector3 localCenter, Vector3 localSize)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(localCenter);
            Vector3 h = Vector3.Scale(t.lossyScale, localSize) * 0.5f;
            Quaternion r = t.rotation;
            Vector3 e = Abs(r * new Vector3(h.x, 0f, 0f)) + Abs(r * new Vector3(0f, h.y, 0f)) + Abs(r * new Vector3(0f, 0f, h.z));
            min = c - e;
            max = c + e;
        }

        static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void UpdateBounds()
        {
            SetBox(center, size);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Rigidbody()
        {
            Physics.Add(this);
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// The transform moves at once, unlike Unity, where MovePosition takes effect during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 p)
        {
            transform.position = p;
        }

        /// <summary>A push away from the position, falling off linearly to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            // The force becomes a velocity change of force × falloff × fixedDeltaTime with no
            // mass, unlike Unity, which divides by the body's mass; with force 100, radius 10 and
            // fixedDeltaTime 0.02, a body 5 away gains 100 × 0.5 × 0.02 = 1 in the away direction.
            Vector3 d = position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = dist > 0f ? d / dist : Vector3.up;
            velocity += dir * (explosionForce * falloff * Time.fixedDeltaTime);
        }

        internal bool Frozen(int axis)
        {
            return ((int)constraints & (2 << axis)) != 0;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "ground" };

        /// <summary>
        /// Layer names come from this fixed table rather than from project settings as in Unity; a
        /// name missing from it gives -1, as in Unity.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(builtIn, layerName);
        }
    }

    public static class Physics
    {
        const float Touch = 0.01f;

        class Pair
        {
            public Collider a;
            public Collider b;
            public bool trigger;
            public Vector3 point;
        }

        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
        static int nextId;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static Physics()
        {
            Engine.OnReset += () =>
            {
                colliders.Clear();
                bodies.Clear();
                touching.Clear();
                gravity = new Vector3(0f, -9.81f, 0f);
            };
        }

        internal static int Add(Collider c)
        {
            colliders.Add(c);
            return ++nextId;
        }

        internal static void Add(Rigidbody r)
        {
            bodies.Add(r);
        }

        internal static void Forget(Component c)
        {
            if (c is Rigidbody)
            {
                bodies.Remove((Rigidbody)c);
            }
            else if (c is Collider)
            {
                colliders.Remove((Collider)c);
                var gone = new List<long>();
                foreach (var kv in touching)
                {
                    if (kv.Value.a == (object)c || kv.Value.b == (object)c)
                    {
                        gone.Add(kv.Key);
                    }
                }
                foreach (var k in gone)
                {
                    touching.Remove(k);
                }
            }
        }

        static bool Moving(Rigidbody r)
        {
            return r != null && !r.isKinematic;
        }

        /// <summary>One fixed step: move bodies, resolve overlaps, send the contact messages.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var r in bodies.ToArray())
            {
                if (r.destroyed || r.gameObject == null || !r.gameObject.activeInHierarchy || r.isKinematic)
                {
                    continue;
                }
                Vector3 v = r.velocity;
                if (r.useGravity)
                {
                    v += gravity * dt;
                }
                for (int i = 0; i < 3; i++)
                {
                    if (r.Frozen(i))
                    {
                        v[i] = 0f;
                    }
                }
                r.velocity = v;
                r.transform.position += v * dt;
            }

            var live = new List<Collider>();
            foreach (var c in colliders)
            {
                if (c.Live)
                {
                    c.UpdateBounds();
                    c.body = c.attachedRigidbody;
                    live.Add(c);
                }
            }
            // Broad phase: sweep along the axis of widest spread, keep pairs touching within the
            // tolerance.
            Vector3 lo = Vector3.positiveInfinity, hi = Vector3.negativeInfinity;
            foreach (var c in live)
            {
                lo = Vector3.Min(lo, c.min);
                hi = Vector3.Max(hi, c.min);
            }
            Vector3 spread = hi - lo;
            int ax = spread.x >= spread.y && spread.x >= spread.z ? 0 : spread.y >= spread.z ? 1 : 2;
            live.Sort((p, q) => p.min[ax].CompareTo(q.min[ax]));
            var pairs = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i];
                for (int j = i + 1; j < live.Count && live[j].min[ax] <= a.max[ax] + Touch; j++)
                {
                    Collider b = live[j];
                    // A pair needs only one rigidbody, and a kinematic one is enough, so two
                    // kinematic bodies get OnCollision messages here, which Unity never sends for
                    // a kinematic–kinematic pair.
                    if ((a.body == null && b.body == null) || a.body == (object)b.body || !Overlap(a, b, Touch))
                    {
                        continue;
                    }
                    pairs.Add(a.id < b.id ? new Pair { a = a, b = b } : new Pair { a = b, b = a });
                }
            }

            PushOut(pairs, live);
            Knock(pairs);

            var now = new Dictionary<long, Pair>();
            foreach (var p in pairs)
            {
                if (Overlap(p.a, p.b, Touch))
                {
                    p.trigger = p.a.isTrigger || p.b.isTrigger;
                    p.point = (Vector3.Max(p.a.min, p.b.min) + Vector3.Min(p.a.max, p.b.max)) * 0.5f;
                    now[((long)p.a.id << 32) | (uint)p.b.id] = p;
                }
            }

            var events = new List<KeyValuePair<string, Pair>>();
            foreach (var kv in now)
            {
                events.Add(new KeyValuePair<string, Pair>(touching.ContainsKey(kv.Key) ? "Stay" : "Enter", kv.Value));
            }
            foreach (var kv in touching)
            {
                // A pair whose collider was disabled or deactivated ends silently.
                if (!now.ContainsKey(kv.Key) && kv.Value.a.Live && kv.Value.b.Live)
                {
                    events.Add(new KeyValuePair<string, Pair>("Exit", kv.Value));
                }
            }
            touching = now;

            foreach (var e in events)
            {
                Pair p = e.Value;
                string method = (p.trigger ? "OnTrigger" : "OnCollision") + e.Key;
                Send(p.a, p.b, method, p.trigger, e.Key == "Exit" ? null : (object)p.point);
                Send(p.b, p.a, method, p.trigger, e.Key == "Exit" ? null : (object)p.point);
            }
        }

        static void Send(Collider self, Collider other, string method, bool trigger, object point)
        {
            object value = other;
            if (!trigger)
            {
                value = new Collision
                {
                    collider = other,
                    contacts = point == null ? new ContactPoint[0] : new[] { new ContactPoint { point = (Vector3)point } },
                };
            }
            GameObject go = self.gameObject;
            if (!go.destroyed)
            {
                go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            }
            if (self.body != null && self.body.gameObject != go && !self.body.gameObject.destroyed)
            {
                self.body.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        static bool Overlap(Collider a, Collider b, float tolerance)
        {
            for (int i = 0; i < 3; i++)
            {
                if (a.min[i] > b.max[i] + tolerance || b.min[i] > a.max[i] + tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        static float Depth(Collider a, Collider b, int axis)
        {
            return Mathf.Min(a.max[axis], b.max[axis]) - Mathf.Max(a.min[axis], b.min[axis]);
        }

        /// <summary>Pushes moving bodies out of static colliders, deepest overlap first, along the
        /// shallowest free axis, and stops them on that axis.</summary>
        static void PushOut(List<Pair> pairs, List<Collider> live)
        {
            var solid = new List<KeyValuePair<Collider, Collider>>();
            foreach (var p in pairs)
            {
                if (p.a.isTrigger || p.b.isTrigger)
                {
                    continue;
                }
                if (p.b.body == null && Moving(p.a.body))
                {
                    solid.Add(new KeyValuePair<Collider, Collider>(p.a, p.b));
                }
                else if (p.a.body == null && Moving(p.b.body))
                {
                    solid.Add(new KeyValuePair<Collider, Collider>(p.b, p.a));
                }
            }
            solid.Sort((p, q) => Volume(q.Key, q.Value).CompareTo(Volume(p.Key, p.Value)));
            foreach (var kv in solid)
            {
                Collider c = kv.Key, s = kv.Value;
                Rigidbody r = c.body;
                int axis = -1;
                float best = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float d = Depth(c, s, i);
                    if (d <= 1e-5f)
                    {
                        axis = -1;
                        break;
                    }
                    if (!r.Frozen(i) && d < best)
                    {
                        best = d;
                        axis = i;
                    }
                }
                if (axis < 0)
                {
                    continue;
                }
                float sign = (c.min[axis] + c.max[axis]) >= (s.min[axis] + s.max[axis]) ? 1f : -1f;
                Vector3 delta = Vector3.zero;
                delta[axis] = best * sign;
                r.transform.position += delta;
                foreach (var other in live)
                {
                    if (other.body == (object)r)
                    {
                        other.min += delta;
                        other.max += delta;
                    }
                }
                Vector3 v = r.velocity;
                if (v[axis] * sign < 0f)
                {
                    v[axis] = 0f;
                    r.velocity = v;
                }
            }
        }

        static float Volume(Collider a, Collider b)
        {
            return Mathf.Max(0f, Depth(a, b, 0)) * Mathf.Max(0f, Depth(a, b, 1)) * Mathf.Max(0f, Depth(a, b, 2));
        }

        /// <summary>Where two solid bodies overlap, the slower is sent away from the faster at its speed.</summary>
        static void Knock(List<Pair> pairs)
        {
            foreach (var p in pairs)
            {
                Rigidbody ra = p.a.body, rb = p.b.body;
                if (p.a.isTrigger || p.b.isTrigger || ra == null || rb == null || Volume(p.a, p.b) <= 0f)
                {
                    continue;
                }
                // Masses are ignored and the faster body keeps its velocity, unlike Unity's
                // solver, which shares the change between both bodies according to their masses.
                Rigidbody fast = ra.velocity.sqrMagnitude >= rb.velocity.sqrMagnitude ? ra : rb;
                Rigidbody slow = fast == (object)ra ? rb : ra;
                Collider fc = fast == (object)ra ? p.a : p.b;
                Collider sc = fast == (object)ra ? p.b : p.a;
                float speed = fast.velocity.magnitude;
                if (slow.isKinematic || speed <= slow.velocity.magnitude)
                {
                    continue;
                }
                Vector3 dir = (sc.min + sc.max - fc.min - fc.max).normalized;
                slow.velocity = (dir == Vector3.zero ? fast.velocity.normalized : dir) * speed;
            }
        }

        /// <summary>True when the segment enters a live collider on one of the mask's layers
        /// (a collider the segment starts inside does not count, as in the engine).</summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            // The segment is tested against each collider's axis-aligned box, so it can hit the
            // empty corners around a rotated box, which Unity's Linecast would miss.
            Vector3 d = end - start;
            foreach (var c in colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                c.UpdateBounds();
                float t0 = 0f, t1 = 1f;
                bool inside = true;
                for (int i = 0; i < 3 && t0 <= t1; i++)
                {
                    inside &= start[i] > c.min[i] && start[i] < c.max[i];
                    if (Mathf.Abs(d[i]) < 1e-8f)
                    {
                        if (start[i] < c.min[i] || start[i] > c.max[i])
                        {
                            t0 = 2f;
                        }
                        continue;
                    }
                    float a = (c.min[i] - start[i]) / d[i], b = (c.max[i] - start[i]) / d[i];
                    t0 = Mathf.Max(t0, Mathf.Min(a, b));
                    t1 = Mathf.Min(t1, Mathf.Max(a, b));
                }
                if (t0 <= t1 && !inside)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
