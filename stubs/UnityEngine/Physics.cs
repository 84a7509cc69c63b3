// Stand-in for the game engine's physics (UnityEngine): box and sphere colliders at their
// transforms, triggers, raycasts, layers, a character controller over a ground plane at y = 0,
// rigidbodies that take forces, and hinge joints.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct LayerMask
    {
        static readonly string[] names =
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Animal", "Ragdoll", "Ragdoll_No_Eat" };

        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        /// <summary>
        /// Names come from this fixed table, not from the project's layer settings as in Unity.
        /// </summary>
        public static int NameToLayer(string name) => Array.IndexOf(names, name) is int i && i >= 0 && name != "" ? i : -1;
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center = Vector3.zero;

        internal Vector3 worldCenter => transform.TransformPoint(center);
        internal abstract Vector3 HalfSize { get; }
        internal abstract bool IsSphere { get; }

        internal static bool Overlap(Collider a, Collider b)
        {
            if (a.IsSphere && b.IsSphere)
                return (a.worldCenter - b.worldCenter).magnitude <= a.HalfSize.x + b.HalfSize.x;
            if (a.IsSphere || b.IsSphere)
            {
                Collider sphere = a.IsSphere ? a : b, box = a.IsSphere ? b : a;
                return (box.Closest(sphere.worldCenter) - sphere.worldCenter).magnitude <= sphere.HalfSize.x;
            }
            Vector3 d = a.worldCenter - b.worldCenter, s = a.HalfSize + b.HalfSize;
            return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
        }

        Vector3 Closest(Vector3 p)
        {
            Vector3 c = worldCenter, h = HalfSize;
            return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
        }

        /// <summary>Distance along the ray to where it enters this collider, or -1.</summary>
        internal float Hit(Ray ray)
        {
            Vector3 c = worldCenter, h = HalfSize;
            if (IsSphere)
            {
                Vector3 oc = ray.origin - c;
                float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - h.x * h.x, disc = b * b - q;
                if (disc < 0) return -1;
                float t = -b - Mathf.Sqrt(disc);
                // A ray that starts inside a collider hits it at distance 0 here (a box gives near
                // = 0 too), whereas Unity's raycast does not report colliders the ray starts
                // inside.
                return t >= 0 ? t : (q <= 0 ? 0 : -1);
            }
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => Vector3.Scale(size, transform.lossyScale) / 2;
        internal override bool IsSphere => false;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize
        {
            get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return new Vector3(r, r, r); }
        }
        internal override bool IsSphere => true;
    }

    /// <summary>Moves its transform and stands on the ground plane at y = 0; counts as a sphere
    /// of its radius for triggers and rays.</summary>
    public class CharacterController : SphereCollider
    {
        public bool detectCollisions = true;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 before = transform.position, after = before + motion;
            // Motion passes through every collider here; only the plane at y = 0 stops it, while
            // Unity's controller is blocked by the colliders in the scene.
            isGrounded = after.y <= 0;
            if (isGrounded) after.y = 0;
            transform.position = after;
            velocity = Time.deltaTime > 0 ? (after - before) / Time.deltaTime : Vector3.zero;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public class ControllerColliderHit
    {
        public Vector3 moveDirection;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity = Vector3.zero;
        /// <summary>A force over one physics step of 0.02 s changes the velocity.</summary>
        public void AddForce(Vector3 force) => velocity += force * (0.02f / mass);
    }

    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            Engine.ignoredLayers.Add((layer1, layer2));
            Engine.ignoredLayers.Add((layer2, layer1));
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.MaxValue, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) =>
            Raycast(new Ray(origin, direction), out _, distance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = default;
            var hits = Engine.Active().SelectMany(g => g.components).OfType<Collider>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                .Select(c => (c, t: c.Hit(ray))).Where(h => h.t >= 0 && h.t <= distance).OrderBy(h => h.t).ToList();
            if (hits.Count == 0) return false;
            hit = new RaycastHit { collider = hits[0].c, point = ray.GetPoint(hits[0].t) };
            return true;
        }
    }
}
