// Stand-in for the Unity engine (UnityEngine): box and sphere colliders, rigidbodies (no simulation), raycasts and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The nearest Rigidbody on this object or its parents.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        internal bool IsLive => !m_Destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    /// <summary>
    /// No simulation runs in this stub, so useGravity changes nothing; in Unity a Rigidbody moves
    /// under gravity and forces each fixed step.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }

    /// <summary>
    /// Empty in this stub, unlike Unity's Collision, which carries the contacts, the relative
    /// velocity and the other collider.
    /// </summary>
    public class Collision { }

    /// <summary>
    /// Only collider, point and distance are set; Unity's RaycastHit also gives the surface normal,
    /// the rigidbody and more.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        const float Epsilon = 1e-5f;
        static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        /// <summary>An oriented box in world space.</summary>
        struct Box
        {
            public Vector3 Center;
            public Vector3[] Axes;
            public float[] Half;

            public Box(BoxCollider box)
            {
                Transform t = box.transform;
                Quaternion r = t.rotation;
                Vector3 size = Vector3.Scale(box.size, t.lossyScale);
                Center = t.TransformPoint(box.center);
                Axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
                Half = new[] { Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f, Math.Abs(size.z) / 2f };
            }
        }

        internal static void Clear()
        {
            s_Touching.Clear();
        }

        static Collider[] LiveColliders()
        {
            return EngineHost.s_All.OfType<Collider>().Where(c => c.IsLive).ToArray();
        }

        static void Sphere(SphereCollider sphere, out Vector3 centre, out float radius)
        {
            Vector3 s = sphere.transform.lossyScale;
            centre = sphere.transform.TransformPoint(sphere.center);
            radius = sphere.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>The nearest enabled collider of an active object, triggers included; colliders around the origin are not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            bool hit = false;
            // Layers are not checked, so every live collider is tested; Unity's default mask
            // leaves out the Ignore Raycast layer.
            foreach (Collider c in LiveColliders())
            {
                float t = c is BoxCollider box ? RayBox(origin, dir, new Box(box)) : c is SphereCollider sphere ? RaySphere(origin, dir, sphere) : -1f;
                if (t < 0f || t > maxDistance || (hit && t >= hitInfo.distance))
                    continue;
                hit = true;
                hitInfo = new RaycastHit { collider = c, point = origin + dir * t, distance = t };
            }
            return hit;
        }

        static float RayBox(Vector3 origin, Vector3 dir, Box box)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector3 d = origin - box.Center;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(d, box.Axes[i]), v = Vector3.Dot(dir, box.Axes[i]), h = box.Half[i];
                if (Math.Abs(v) < 1e-8f)
                {
                    if (Math.Abs(o) > h)
                        return -1f;
                    continue;
                }
                float t1 = (-h - o) / v, t2 = (h - o) / v;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax)
                    return -1f;
            }
            return tMin;
        }

        static float RaySphere(Vector3 origin, Vector3 dir, SphereCollider sphere)
        {
            Sphere(sphere, out Vector3 centre, out float radius);
            Vector3 oc = origin - centre;
            float b = Vector3.Dot(oc, dir), c = oc.sqrMagnitude - radius * radius, disc = b * b - c;
            if (c <= 0f || disc < 0f)
                return -1f;
            return -b - MathF.Sqrt(disc);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                Sphere(sa, out Vector3 ca, out float ra);
                Sphere(sb, out Vector3 cb, out float rb);
                return (ca - cb).magnitude <= ra + rb + Epsilon;
            }
            if (a is BoxCollider ba && b is BoxCollider bb)
                return BoxBox(new Box(ba), new Box(bb));
            if (a is SphereCollider s1 && b is BoxCollider b1)
                return SphereBox(s1, new Box(b1));
            if (a is BoxCollider b2 && b is SphereCollider s2)
                return SphereBox(s2, new Box(b2));
            return false;
        }

        static bool SphereBox(SphereCollider sphere, Box box)
        {
            Sphere(sphere, out Vector3 centre, out float radius);
            Vector3 d = centre - box.Center, closest = box.Center;
            for (int i = 0; i < 3; i++)
                closest += box.Axes[i] * Mathf.Clamp(Vector3.Dot(d, box.Axes[i]), -box.Half[i], box.Half[i]);
            return (centre - closest).magnitude <= radius + Epsilon;
        }

        /// <summary>Separating-axis test; touching counts.</summary>
        static bool BoxBox(Box a, Box b)
        {
            var axes = new List<Vector3>(a.Axes.Concat(b.Axes));
            foreach (Vector3 u in a.Axes)
                foreach (Vector3 v in b.Axes)
                {
                    Vector3 cross = Vector3.Cross(u, v);
                    if (cross.sqrMagnitude > 1e-6f)
                        axes.Add(cross.normalized);
                }
            Vector3 d = b.Center - a.Center;
            foreach (Vector3 axis in axes)
            {
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += a.Half[i] * Math.Abs(Vector3.Dot(a.Axes[i], axis));
                    rb += b.Half[i] * Math.Abs(Vector3.Dot(b.Axes[i], axis));
                }
                if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb + Epsilon)
                    return false;
            }
            return true;
        }

        /// <summary>After each fixed step: OnTriggerEnter/Exit(other) to the behaviours on the Rigidbody's object.</summary>
        internal static void TriggerPass()
        {
            Collider[] live = LiveColliders();
            var liveSet = new HashSet<Collider>(live, ReferenceEqualityComparer.Instance);
            s_Touching.RemoveWhere(p => !liveSet.Contains(p.Item1) || !liveSet.Contains(p.Item2));
            foreach (Collider a in live)
            {
                Rigidbody body = a.attachedRigidbody;
                if (body is null)
                    continue;
                foreach (Collider b in live)
                {
                    if (ReferenceEquals(a, b) || !(a.isTrigger || b.isTrigger) || !a.IsLive || !b.IsLive || ReferenceEquals(b.attachedRigidbody, body))
                        continue;
                    bool touching = Overlap(a, b);
                    // A pair that stays touching gets no message here; Unity sends OnTriggerStay
                    // for such a pair each physics step.
                    if (touching == s_Touching.Contains((a, b)))
                        continue;
                    if (touching)
                        s_Touching.Add((a, b));
                    else
                        s_Touching.Remove((a, b));
                    // Messages go only to the behaviours on a's Rigidbody object; Unity also sends
                    // them to both colliders' objects.
                    foreach (MonoBehaviour m in body.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                        if (!m.m_Destroyed)
                            EngineHost.Send(m, touching ? "OnTriggerEnter" : "OnTriggerExit", typeof(Collider), b);
                }
            }
        }
    }
}
