// Stand-in for the Unity engine's physics (UnityEngine: Physics, Rigidbody, Collider and its shapes,
// Collision, RaycastHit, LayerMask, ConstantForce). Plain: box and sphere shapes as world boxes/spheres,
// gravity and velocity, a static collider holding dynamic bodies up, dynamic bodies pushed apart sideways,
// trigger and collision enter events, a layer collision matrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }

    public struct LayerMask
    {
        // the project's layer names (a project setting; the host sets the table a scene needs)
        public static string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        float bodyMass = 1;
        // the engine keeps a body's mass within 1e-7 .. 1e9
        public float mass { get { return bodyMass; } set { bodyMass = Mathf.Clamp(value, 1e-7f, 1e9f); } }
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // In Force mode this stub changes velocity at once by force / mass times
            // Time.deltaTime. Unity instead gathers the force and applies it over the fixed
            // timestep at the next physics step.
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.deltaTime;
        }
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            // Torque here is divided by mass alone, whereas Unity divides it by the body's inertia
            // tensor.
            angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque / mass * Time.deltaTime;
        }
        /// <summary>
        /// This stub sets the transform at once, while Unity moves the body to the position during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        internal virtual float Radius { get { return -1; } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                // the rotated box's world extents
                Vector3 e = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
                Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(transform.TransformPoint(center), ext * 2);
            }
        }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * Radius * 2); } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // These bounds ignore the transform's rotation and always stand the capsule along
                // y. Unity's capsule bounds follow both its rotation and its direction axis.
                return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2 * s.x, Math.Max(height, radius * 2) * s.y, radius * 2 * s.z));
            }
        }
    }
    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public T GetComponent<T>() { return collider.GetComponent<T>(); }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
        const float ContactSlop = 0.01f;
        static int[] ignoredLayers = new int[32];   // per layer, the mask of layers it does not collide with

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1] = ignore ? ignoredLayers[layer1] | 1 << layer2 : ignoredLayers[layer1] & ~(1 << layer2);
            ignoredLayers[layer2] = ignore ? ignoredLayers[layer2] | 1 << layer1 : ignoredLayers[layer2] & ~(1 << layer1);
        }
        static bool Ignored(Collider a, Collider b) { return InMask(b, ignoredLayers[a.gameObject.layer]); }

        static IEnumerable<Collider> Colliders()
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && !(c is WheelCollider));
        }
        static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                Bounds b = c.bounds;
                if (c.Radius >= 0)
                {
                    if (Vector3.Distance(b.center, position) <= radius + c.Radius) found.Add(c);
                }
                else if (Vector3.Distance(Vector3.Max(b.min, Vector3.Min(b.max, position)), position) <= radius) found.Add(c);
            }
            return found.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                float d;
                if (Intersect(ray, c, out d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }
        /// <summary>
        /// A ray whose origin lies inside a collider's sphere or box hits it here at distance 0,
        /// but Unity's raycast does not report a collider that contains the ray's origin. Boxes are
        /// tested as their world-axis bounds, so a rotated box is hit over its larger enclosing
        /// box, unlike in Unity.
        /// </summary>
        static bool Intersect(Ray ray, Collider c, out float dist)
        {
            Bounds b = c.bounds;
            dist = 0;
            if (c.Radius >= 0)
            {
                Vector3 oc = ray.origin - b.center;
                float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - c.Radius * c.Radius, disc = bq * bq - cq;
                if (disc < 0) return false;
                dist = Math.Max(0, -bq - (float)Math.Sqrt(disc));
                return -bq + Math.Sqrt(disc) >= 0;
            }
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            dist = tmin;
            return true;
        }

        static bool Overlap(Collider a, Collider b, float slop)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            if (a.Radius >= 0 && b.Radius >= 0) return Vector3.Distance(ba.center, bb.center) <= a.Radius + b.Radius + slop;
            ba.extents += Vector3.one * slop;
            return ba.Intersects(bb);
        }

        // One physics step: bodies move, rest on static colliders, and contacts send their enter events.
        internal static void Simulate(float dt)
        {
            Collider[] all = Colliders().ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            foreach (Rigidbody rb in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                foreach (ConstantForce f in rb.GetComponents<ConstantForce>()) if (f.enabled) rb.velocity += f.force / rb.mass * dt;
                Vector3 v = rb.velocity;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                rb.transform.position += v * dt;
                if ((rb.constraints & RigidbodyConstraints.FreezeRotation) == 0 && rb.angularVelocity.sqrMagnitude > 0)
                    rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * Mathf.Rad2Deg * dt) * rb.transform.rotation;
                // a static collider underneath holds the body up
                foreach (Collider own in rb.GetComponentsInChildren<Collider>())
                {
                    if (own.isTrigger || !own.enabled) continue;
                    for (int g = 0; g < all.Length; g++)
                    {
                        Collider ground = all[g];
                        if (ground.isTrigger || bodies[g] != null || Ignored(own, ground) || !Overlap(own, ground, 0)) continue;
                        Bounds bo = own.bounds, bg = ground.bounds;
                        if (bo.center.y < bg.max.y || rb.velocity.y > 0) continue;
                        rb.transform.position += new Vector3(0, bg.max.y - bo.min.y, 0);
                        rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                    }
                }
            }
            var now = new HashSet<Tuple<Collider, Collider>>();
            // only pairs with a body can touch
            for (int i = 0; i < all.Length; i++)
                for (int j = 0; j < all.Length; j++)
                {
                    if (bodies[i] == null || i == j || (bodies[j] != null && j < i)) continue;
                    Collider a = all[Math.Min(i, j)], b = all[Math.Max(i, j)];
                    if (bodies[i] == bodies[j] || Ignored(a, b) || !Overlap(a, b, ContactSlop)) continue;
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (!touching.Contains(pair)) pending.Add(pair);
                    Separate(a, b, a.attachedRigidbody, b.attachedRigidbody);
                }
            touching = now;
            foreach (var p in pending.ToArray()) Enter(p.Item1, p.Item2);
            pending.Clear();
        }
        static List<Tuple<Collider, Collider>> pending = new List<Tuple<Collider, Collider>>();

        // two dynamic bodies' solid colliders do not share room: each moves half the way apart, sideways
        // along the axis of least overlap, until they just touch
        static void Separate(Collider a, Collider b, Rigidbody ra, Rigidbody rb)
        {
            if (a.isTrigger || b.isTrigger || ra == null || rb == null || ra.isKinematic || rb.isKinematic || !Overlap(a, b, 0)) return;
            Bounds ba = a.bounds, bb = b.bounds;
            Vector3 d = bb.center - ba.center;
            float ox = ba.extents.x + bb.extents.x - Math.Abs(d.x), oz = ba.extents.z + bb.extents.z - Math.Abs(d.z);
            Vector3 push = ox < oz ? new Vector3(d.x < 0 ? -ox : ox, 0, 0) : new Vector3(0, 0, d.z < 0 ? -oz : oz);
            ra.transform.position -= push * 0.5f;
            rb.transform.position += push * 0.5f;
        }

        /// <summary>
        /// Only enter messages are sent, once for each newly touching pair. Unity also sends
        /// OnCollisionStay, OnCollisionExit, OnTriggerStay and OnTriggerExit.
        /// </summary>
        static void Enter(Collider a, Collider b)
        {
            if (a.destroyed || b.destroyed) return;
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTriggerEnter", b);
                Send(b, "OnTriggerEnter", a);
                return;
            }
            Vector3 point = (a.bounds.center + b.bounds.center) * 0.5f;
            Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = point } } });
            Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = point } } });
        }
        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
