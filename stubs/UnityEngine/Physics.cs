// Stand-in for Unity's physics (the engine is not available here), kept plain: rigidbodies move by their velocity
// each fixed step, are pushed out of solid colliders and slowed by friction on what they stand on; colliders are
// axis-aligned boxes and spheres from their size, centre and scale; overlaps give the trigger and collision
// messages, except between layers set to ignore each other; ray, sphere casts and overlap tests run against those
// shapes with layer masks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
                return null;
            }
        }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
        public Bounds bounds { get { return new Bounds(WorldCenter, 2f * Extents); } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return new Vector3(1f, 1f, 1f); } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(LocalCenter); } }
        /// <summary>
        /// A rotated box is tested as the axis-aligned box that encloses it, so the box grows as it
        /// turns. Unity collides the oriented box itself.
        /// </summary>
        internal virtual Vector3 Extents
        {
            get
            {
                Vector3 half = Vector3.Scale(transform.lossyScale, LocalSize) * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(half.x, 0f, 0f), ay = r * new Vector3(0f, half.y, 0f), az = r * new Vector3(0f, 0f, half.z);
                return new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            }
        }
        internal virtual float Radius { get { return -1f; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(2f * radius, 2f * radius, 2f * radius); } }
        internal override float Radius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
        internal override Vector3 Extents { get { float r = Radius; return new Vector3(r, r, r); } }
    }

    /// <summary>
    /// The capsule has no Radius override, so casts, overlaps and push-outs treat it as the
    /// axis-aligned box of its radius and height. Unity uses the rounded capsule shape.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize
        {
            get
            {
                Vector3 s = new Vector3(2f * radius, 2f * radius, 2f * radius);
                s[direction] = Mathf.Max(height, 2f * radius);
                return s;
            }
        }
    }

    public class PhysicMaterial : Object { public float dynamicFriction; }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Stored but never applied by Simulate, so bodies never turn here. Unity rotates a body by
        /// its angular velocity.
        /// </summary>
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float drag;
        public RigidbodyConstraints constraints;

        internal Vector3 Constrain(Vector3 v)
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<long> ignored = new HashSet<long>();
        static readonly HashSet<int> ignoredLayers = new HashSet<int>();
        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
        const float Skin = 0.01f;

        internal static void Forget() { ignored.Clear(); ignoredLayers.Clear(); touching.Clear(); }

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }

        // The project's layer collision matrix: pairs of layers whose colliders pass through each other.
        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            int pair = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) ignoredLayers.Add(pair); else ignoredLayers.Remove(pair);
        }

        static bool Ignored(Collider a, Collider b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return ignored.Contains(Key(a, b)) || ignoredLayers.Contains(Math.Min(la, lb) * 32 + Math.Max(la, lb));
        }

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && ((1 << go.layer) & layerMask) != 0)
                    foreach (Component c in go.components) if (c is Collider && ((Collider)c).Live) all.Add((Collider)c);
            return all;
        }

        static float Cast(Collider c, Vector3 origin, Vector3 dir, float radius, out Vector3 normal)
        {
            normal = -dir;
            Vector3 center = c.WorldCenter;
            if (c.Radius >= 0f)
            {
                float r = c.Radius + radius;
                Vector3 m = origin - center;
                float b = Vector3.Dot(m, dir), q = Vector3.Dot(m, m) - r * r;
                if (q <= 0f) return -1f;
                float disc = b * b - q;
                if (b > 0f || disc < 0f) return -1f;
                float t = -b - Mathf.Sqrt(disc);
                normal = (origin + dir * t - center).normalized;
                return t;
            }
            Vector3 e = c.Extents + new Vector3(radius, radius, radius);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i] - center[i], d = dir[i];
                if (Mathf.Abs(d) < 1e-8f) { if (Mathf.Abs(o) > e[i]) return -1f; continue; }
                float t1 = (-e[i] - o) / d, t2 = (e[i] - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > enter) { enter = t1; axis = i; }
                exit = Mathf.Min(exit, t2);
            }
            if (enter > exit || enter <= 0f) return -1f;
            normal = Vector3.zero;
            normal[axis] = dir[axis] > 0f ? -1f : 1f;
            return enter;
        }

        static bool CastAll(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 normal;
                float t = Cast(c, origin, dir, radius, out normal);
                if (t < 0f || t > distance || found && t >= hit.distance) continue;
                found = true;
                hit = new RaycastHit { collider = c, distance = t, normal = normal, point = origin + dir * t - normal * radius };
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return CastAll(origin, 0f, direction, out h, distance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return CastAll(origin, 0f, direction, out h, distance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return CastAll(origin, 0f, direction, out hit, distance, layerMask); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance) { return CastAll(origin, radius, direction, out hit, distance, DefaultRaycastLayers); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return CastAll(origin, radius, direction, out hit, distance, layerMask); }

        static bool Overlaps(Collider c, Vector3 position, float radius)
        {
            Vector3 center = c.WorldCenter;
            if (c.Radius >= 0f) return (center - position).magnitude <= c.Radius + radius;
            Vector3 e = c.Extents, d = Vector3.zero;
            for (int i = 0; i < 3; i++) d[i] = Mathf.Max(Mathf.Abs(position[i] - center[i]) - e[i], 0f);
            return d.magnitude <= radius;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).FindAll(c => Overlaps(c, position, radius)).ToArray();
        }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }

        static Vector3 Penetration(Collider a, Collider b)
        {
            Vector3 d = a.WorldCenter - b.WorldCenter, ea = a.Extents, eb = b.Extents;
            int axis = -1;
            float best = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float overlap = ea[i] + eb[i] - Mathf.Abs(d[i]);
                if (overlap < -Skin) return Vector3.zero;
                if (overlap < best) { best = overlap; axis = i; }
            }
            Vector3 push = Vector3.zero;
            push[axis] = (d[axis] >= 0f ? 1f : -1f) * Mathf.Max(best, 0f);
            if (push == Vector3.zero) push[axis] = d[axis] >= 0f ? 1e-6f : -1e-6f;
            return push;
        }

        // Boxes that overlap or lie within the skin of each other: a body resting on another touches it.
        static bool Touching(Collider a, Collider b)
        {
            Vector3 d = a.WorldCenter - b.WorldCenter, ea = a.Extents, eb = b.Extents;
            for (int i = 0; i < 3; i++)
                if (ea[i] + eb[i] - Mathf.Abs(d[i]) < -Skin) return false;
            return true;
        }

        internal static void Simulate(float dt)
        {
            List<Collider> all = Colliders(AllLayers);
            foreach (GameObject go in Engine.SceneObjects())
            {
                Rigidbody body = go.rigidbody;
                if (body == null || body.isKinematic || !go.activeInHierarchy) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                if (body.drag > 0f) body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
                body.velocity = body.Constrain(body.velocity);
                go.transform.position += body.velocity * dt;
                foreach (Collider mine in all)
                {
                    if (mine.isTrigger || mine.attachedRigidbody != body) continue;
                    foreach (Collider other in all)
                    {
                        if (other.isTrigger || other.attachedRigidbody == body || Ignored(mine, other)) continue;
                        // Only this body is moved out, along the single axis of least overlap, and
                        // mass is not weighed. Two dynamic bodies therefore do not share the push
                        // as they would in Unity.
                        Vector3 push = Penetration(mine, other);
                        if (push.sqrMagnitude <= 1e-12f || push.magnitude < 1e-5f) continue;
                        go.transform.position += body.Constrain(push);
                        Vector3 n = push.normalized;
                        float into = Vector3.Dot(body.velocity, n);
                        if (into < 0f) body.velocity -= n * into;
                        if (into < 0f && n.y > 0.5f) body.velocity = Rub(body.velocity, n, mine, other, -into);
                    }
                }
            }
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb || Ignored(a, b)) continue;
                    if (!a.isTrigger && !b.isTrigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (!Touching(a, b)) continue;
                    now[Key(a, b)] = new[] { a, b };
                }
            foreach (KeyValuePair<long, Collider[]> pair in now)
                Notify(pair.Value[0], pair.Value[1], touching.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (KeyValuePair<long, Collider[]> pair in touching)
                if (!now.ContainsKey(pair.Key) && !pair.Value[0].destroyed && !pair.Value[1].destroyed) Notify(pair.Value[0], pair.Value[1], "Exit");
            touching = now;
        }

        // Friction on what a body stands on: its slide over the other loses the friction (the two materials'
        // average, Unity's 0.6 where none is set) times the speed the contact took away, down to none.
        static Vector3 Rub(Vector3 v, Vector3 n, Collider mine, Collider other, float stopped)
        {
            float friction = ((mine.material == null ? 0.6f : mine.material.dynamicFriction) + (other.material == null ? 0.6f : other.material.dynamicFriction)) / 2f;
            Rigidbody under = other.attachedRigidbody;
            Vector3 slide = v - (under == null ? Vector3.zero : under.velocity);
            slide -= n * Vector3.Dot(slide, n);
            float speed = slide.magnitude;
            return speed < 1e-6f ? v : v - slide * (Mathf.Min(friction * stopped, speed) / speed);
        }

        static void Notify(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, b, trigger, phase);
            Send(b, a, trigger, phase);
        }

        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = other;
            if (!trigger)
            {
                // A collision carries a single contact, the point on the other's bounding box
                // nearest this collider's centre. Unity reports the points of the actual contact.
                Vector3 point = other.bounds.ClosestPoint(self.WorldCenter);
                Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
                Vector3 v = (rs == null ? Vector3.zero : rs.velocity) - (ro == null ? Vector3.zero : ro.velocity);
                arg = new Collision { collider = other, relativeVelocity = v, contacts = new[] {
                    new ContactPoint { point = point, normal = (self.WorldCenter - point).normalized, thisCollider = self, otherCollider = other } } };
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            GameObject target = self.gameObject;
            if (target.activeInHierarchy) target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != target && body.gameObject.activeInHierarchy)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
