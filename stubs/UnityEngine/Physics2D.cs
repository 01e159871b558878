// Stand-in for Unity's 2D physics module: Rigidbody2D, colliders, joints and the contact messages.
// Plain: bodies move by their velocity (no gravity, no contact response, joints hold state only);
// colliders overlap as axis-aligned boxes and send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        [NonSerialized] Vector2 force;
        public bool simulated = true;
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f, drag;

        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static) { velocity = Vector2.zero; angularVelocity = 0; }
                if (value != RigidbodyType2D.Dynamic) force = Vector2.zero;
            }
        }
        public Vector2 position { get => (Vector2)transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }

        /// <summary>Force is applied over the next step; an impulse changes the velocity now. Only dynamic bodies take them.</summary>
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (type != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
        }
        internal void Step(float dt)
        {
            if (type == RigidbodyType2D.Static) return;
            if (type == RigidbodyType2D.Dynamic)
            {
                velocity += force / mass * dt;
                velocity *= 1f / (1f + drag * dt);
            }
            force = Vector2.zero;
            if (velocity != Vector2.zero) transform.position += new Vector3(velocity.x * dt, velocity.y * dt, 0);
            if (angularVelocity != 0) transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>(true);
        /// <summary>Fills results with the colliders this one touches; returns how many.</summary>
        public int GetContacts(Collider2D[] results)
        {
            int n = 0;
            foreach (var p in Physics2D.touching.Values)
                if ((p.a == this || p.b == this) && n < results.Length) results[n++] = p.a == this ? p.b : p.a;
            return n;
        }
        /// <summary>Unscaled size of the box the stand-in tests overlaps with.</summary>
        internal virtual Vector2 BoxSize => Vector2.one;
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            var size = BoxSize;
            var half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
            var c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            min = c - half; max = c + half;
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 BoxSize => size;
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The circle is tested as a square with side twice the radius, so contacts register at its
        /// corners too, unlike Unity, which tests a true circle.
        /// </summary>
        internal override Vector2 BoxSize => new Vector2(2 * radius, 2 * radius);
    }

    /// <summary>What OnCollisionEnter2D/Exit2D receive: the other side is collider, rigidbody and gameObject.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }
    public class HingeJoint2D : Joint2D { }
    public class SpringJoint2D : Joint2D { }

    public static class Physics2D
    {
        internal sealed class Pair { public Collider2D a, b; public bool trigger; }
        internal static readonly Dictionary<(Collider2D, Collider2D), Pair> touching = new Dictionary<(Collider2D, Collider2D), Pair>();

        internal static void Step(float dt)
        {
            var objects = Engine.ActiveObjects().ToList();
            foreach (var rb in objects.SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
                if (!rb.destroyed && rb.simulated && rb.gameObject.activeInHierarchy) rb.Step(dt);

            // Colliders that take part, swept along x.
            var boxes = new List<(Collider2D c, Rigidbody2D rb, Vector2 min, Vector2 max)>();
            foreach (var c in objects.SelectMany(g => g.components).OfType<Collider2D>())
            {
                if (c.destroyed || !c.enabled) continue;
                var rb = c.attachedRigidbody;
                if (rb && !rb.simulated) continue;
                c.Box(out var min, out var max);
                boxes.Add((c, rb, min, max));
            }
            boxes.Sort((p, q) => p.min.x.CompareTo(q.min.x));
            var now = new Dictionary<(Collider2D, Collider2D), Pair>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].min.x <= boxes[i].max.x; j++)
                {
                    var p = boxes[i]; var q = boxes[j];
                    // Body types are not checked, so kinematic–static and kinematic–kinematic
                    // pairs also send OnCollision messages. Unity, by default, sends collision
                    // messages only when one side is dynamic.
                    if ((!p.rb && !q.rb) || p.rb == q.rb) continue;
                    if (p.min.y > q.max.y || q.min.y > p.max.y) continue;
                    var key = p.c.instanceId < q.c.instanceId ? (p.c, q.c) : (q.c, p.c);
                    now[key] = touching.TryGetValue(key, out var old) ? old : new Pair { a = key.Item1, b = key.Item2, trigger = p.c.isTrigger || q.c.isTrigger };
                }

            var left = touching.Where(kv => !now.ContainsKey(kv.Key)).Select(kv => kv.Value).ToList();
            var entered = now.Where(kv => !touching.ContainsKey(kv.Key)).Select(kv => kv.Value).ToList();
            touching.Clear();
            foreach (var kv in now) touching[kv.Key] = kv.Value;
            foreach (var p in left)
                if (!p.a.destroyed && !p.b.destroyed) Notify(p, "Exit2D");
            foreach (var p in entered) Notify(p, "Enter2D");
        }

        static void Notify(Pair p, string phase)
        {
            Tell(p.a, p.b, p.trigger, phase);
            Tell(p.b, p.a, p.trigger, phase);
        }

        /// <summary>Sends to the collider's object and to its body's object when that is another one.</summary>
        static void Tell(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.destroyed) return;
            var rb = self.attachedRigidbody;
            object arg = trigger ? other : new Collision2D { collider = other, rigidbody = other.attachedRigidbody };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            foreach (var go in new[] { self.gameObject, rb ? rb.gameObject : null }.Distinct())
                if (go && go.activeInHierarchy) Engine.SendToObject(go, message, arg);
        }
    }
}
