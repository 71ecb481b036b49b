// Stand-in for the engine's (Unity's) physics, kept plain: axis-aligned boxes in world space
// (rotation ignored), bodies moved by velocity and gravity every 0.02 s and pushed out of solid
// boxes, and trigger and collision messages for the pairs of boxes that touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static int nextId;
        [NonSerialized] internal int id = nextId++;
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(s, center), Vector3.Scale(abs, size));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        [NonSerialized] internal bool moveRequested;
        [NonSerialized] internal Vector3 moveTarget;
        public void MovePosition(Vector3 position) { moveRequested = true; moveTarget = position; }
    }

    /// <summary>
    /// Only the other collider is carried; Unity's Collision also has contact points and relative
    /// velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        const float Contact = 0.01f;
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset() { touching.Clear(); }

        internal static void Forget(Component c)
        {
            Collider col = c as Collider;
            if (col == null) return;
            foreach ((Collider, Collider) key in new List<(Collider, Collider)>(touching.Keys))
                if (key.Item1 == (object)col || key.Item2 == (object)col) touching.Remove(key);
        }

        static bool Live(Collider c) { return !c.isDestroyed && c.enabled && c.gameObject.activeInHierarchy; }

        static bool Overlap(Bounds a, Bounds b, float tolerance)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x + tolerance && bmin.x <= amax.x + tolerance
                && amin.y <= bmax.y + tolerance && bmin.y <= amax.y + tolerance
                && amin.z <= bmax.z + tolerance && bmin.z <= amax.z + tolerance;
        }

        internal static void Step(float dt)
        {
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Component c in Engine.sceneComponents)
            {
                if (c is Collider col && Live(col)) colliders.Add(col);
                if (c is Rigidbody rb && !rb.isDestroyed && rb.gameObject.activeInHierarchy) bodies.Add(rb);
            }
            foreach (Rigidbody rb in bodies)
            {
                if (rb.moveRequested) { rb.transform.position = rb.moveTarget; rb.moveRequested = false; }
                if (rb.isKinematic) continue;
                rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                foreach (Collider own in colliders)
                {
                    if (own.isTrigger || own.attachedRigidbody != rb) continue;
                    foreach (Collider other in colliders)
                        if (!other.isTrigger && other.attachedRigidbody != rb) PushOut(rb, own, other);
                }
            }
            Contacts(colliders);
        }

        static void PushOut(Rigidbody rb, Collider own, Collider other)
        {
            Bounds a = own.bounds, b = other.bounds;
            if (!Overlap(a, b, 0)) return;
            float[] depth = {
                Math.Min(a.max.x - b.min.x, b.max.x - a.min.x),
                Math.Min(a.max.y - b.min.y, b.max.y - a.min.y),
                Math.Min(a.max.z - b.min.z, b.max.z - a.min.z) };
            int axis = depth[1] <= depth[0] && depth[1] <= depth[2] ? 1 : depth[0] <= depth[2] ? 0 : 2;
            Vector3 normal = Vector3.zero;
            float side = axis == 0 ? a.center.x - b.center.x : axis == 1 ? a.center.y - b.center.y : a.center.z - b.center.z;
            float sign = side >= 0 ? 1 : -1;
            if (axis == 0) normal.x = sign; else if (axis == 1) normal.y = sign; else normal.z = sign;
            rb.transform.position += normal * depth[axis];
            float into = Vector3.Dot(rb.velocity, normal);
            if (into < 0) rb.velocity -= normal * into;
        }

        static void Contacts(List<Collider> colliders)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    if (a.id > b.id) { Collider t = a; a = b; b = t; }
                    // Trigger pairs skip the rigidbody test below, so two triggers, or a trigger
                    // and a static collider, with no Rigidbody still get messages; Unity sends
                    // trigger messages only when at least one side has a Rigidbody.
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                        if (ra == rb || (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    }
                    if (Overlap(a.bounds, b.bounds, trigger ? 0 : Contact)) now.Add((a, b));
                }
            List<(Collider, Collider, string)> messages = new List<(Collider, Collider, string)>();
            foreach ((Collider, Collider) pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                // OnTriggerStay and OnCollisionEnter are never sent here: a trigger pair gets only
                // Enter and Exit, and a solid pair gets Stay on every step from its first contact,
                // then Exit; Unity sends all three messages for both kinds.
                if (trigger && !touching.ContainsKey(pair)) messages.Add((pair.Item1, pair.Item2, "OnTriggerEnter"));
                if (!trigger) messages.Add((pair.Item1, pair.Item2, "OnCollisionStay"));
            }
            foreach ((Collider, Collider) pair in touching.Keys)
                if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2))
                    messages.Add((pair.Item1, pair.Item2, pair.Item1.isTrigger || pair.Item2.isTrigger ? "OnTriggerExit" : "OnCollisionExit"));
            touching.Clear();
            foreach ((Collider, Collider) pair in now) touching[pair] = true;
            messages.Sort((x, y) => x.Item1.id != y.Item1.id ? x.Item1.id.CompareTo(y.Item1.id) : x.Item2.id.CompareTo(y.Item2.id));
            foreach ((Collider a, Collider b, string message) in messages)
            {
                Send(a, b, message);
                Send(b, a, message);
            }
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (to.isDestroyed || !to.gameObject.activeInHierarchy) return;
            object arg = message.StartsWith("OnCollision") ? new Collision { collider = other } : (object)other;
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour m && m.awoken && !m.isDestroyed) Engine.Call(m, message, arg);
        }
    }
}
