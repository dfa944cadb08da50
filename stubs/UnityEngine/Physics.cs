// Stand-in for the Unity engine: box colliders, rays and contact messages. Bodies and joints only
// hold their values; no dynamics are simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>Its own Rigidbody or its nearest parent's.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal virtual Vector3 boxCenter => Vector3.zero;
        internal virtual Vector3 boxSize => Vector3.one;

        /// <summary>The world box: its centre, its three unit axes and its half extents.</summary>
        internal (Vector3 c, Vector3[] axes, Vector3 half) WorldBox()
        {
            Quaternion r = transform.rotation;
            Vector3 s = transform.lossyScale;
            Vector3 half = Vector3.Scale(boxSize, s) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            return (transform.TransformPoint(boxCenter), new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward }, half);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 boxCenter => center;
        internal override Vector3 boxSize => size;
    }

    /// <summary>Counts as a unit box.</summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        /// <summary>The forces that the last physics step applied.</summary>
        public Vector3 force;
        Vector3 added;
        public void AddForce(Vector3 f) => added += f;
        /// <summary>A physics step applies the forces added since the one before.</summary>
        internal void ApplyForce()
        {
            force = added;
            added = Vector3.zero;
        }
    }

    public struct JointMotor
    {
        public float targetVelocity, force;
        public bool freeSpin;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, axis;
        public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
        public bool enableCollision;
    }
    public class FixedJoint : Joint { }
    public class HingeJoint : Joint
    {
        public JointMotor motor;
        public bool useMotor;
    }
    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>The attached rigidbody's transform, else the collider's.</summary>
        public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
    }

    /// <summary>
    /// Only the other object is filled in; Unity's Collision also carries the contact points,
    /// relative velocity, collider and rigidbody.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        /// <summary>The nearest box the ray enters within maxDistance; a box holding the origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                var (center, axes, half) = c.WorldBox();
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int face = -1;
                float side = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Vector3.Dot(ray.origin - center, axes[i]), d = Vector3.Dot(ray.direction, axes[i]);
                    if (Math.Abs(d) < 1e-8f) { miss = Math.Abs(o) > half[i]; continue; }
                    float t1 = (-half[i] - o) / d, t2 = (half[i] - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; face = i; side = d > 0 ? -1 : 1; }
                    tmax = Math.Min(tmax, t2);
                }
                if (miss || face < 0 || tmin > tmax || tmin < 0 || tmin > maxDistance) continue;
                if (hit && tmin >= hitInfo.distance) continue;
                hit = true;
                hitInfo = new RaycastHit { distance = tmin, point = ray.GetPoint(tmin), normal = axes[face] * side, collider = c };
            }
            return hit;
        }

        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static void Clear() => contacts.Clear();

        /// <summary>
        /// Enabled, solid colliders of different bodies, one with a Rigidbody, whose boxes overlap or
        /// touch get OnCollisionEnter, then Stay while they touch, then Exit.
        /// </summary>
        internal static void Step()
        {
            List<Collider> all = Colliders();
            var boxes = all.ConvertAll(c => c.WorldBox());
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                // Trigger colliders are left out entirely, so no OnTriggerEnter, Stay or Exit is
                // ever sent, unlike Unity.
                if (a.isTrigger) continue;
                Rigidbody ra = a.attachedRigidbody;
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (b.isTrigger) continue;
                    Rigidbody rb = b.attachedRigidbody;
                    // Only a pair on the same body, or with no body at all, is skipped; kinematic
                    // bodies still get contacts here, while Unity sends no collision messages
                    // between a kinematic body and a kinematic or static one.
                    if (ra == rb) continue;
                    if (Touch(boxes[i], boxes[j])) now.Add((a, b));
                }
            }
            foreach (var pair in now) Contact(pair, contacts.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter");
            foreach (var pair in contacts)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2) Contact(pair, "OnCollisionExit");
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (GameObject g in Engine.objects)
                g.GetComponent<Rigidbody>()?.ApplyForce();
        }

        static void Contact((Collider a, Collider b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }
        static void Tell(Collider self, Collider other, string message)
        {
            Rigidbody otherBody = other.attachedRigidbody;
            var collision = new Collision { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject };
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed) Engine.Send(m, message, collision);
        }

        /// <summary>Separating-axis test of two oriented boxes; touching counts.</summary>
        static bool Touch((Vector3 c, Vector3[] axes, Vector3 half) a, (Vector3 c, Vector3[] axes, Vector3 half) b)
        {
            var tests = new List<Vector3>(a.axes);
            tests.AddRange(b.axes);
            foreach (Vector3 u in a.axes)
                foreach (Vector3 v in b.axes)
                {
                    Vector3 n = Vector3.Cross(u, v);
                    if (n.sqrMagnitude > 1e-6f) tests.Add(n.normalized);
                }
            Vector3 d = b.c - a.c;
            foreach (Vector3 axis in tests)
            {
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += a.half[i] * Math.Abs(Vector3.Dot(a.axes[i], axis));
                    rb += b.half[i] * Math.Abs(Vector3.Dot(b.axes[i], axis));
                }
                if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb + 1e-3f) return false;
            }
            return true;
        }
    }
}
