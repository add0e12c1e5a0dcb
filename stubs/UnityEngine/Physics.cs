// Part of the stand-in of the Unity engine (a host that is not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyInterpolation
    {
        None,
        Interpolate
    }

    public class Rigidbody : Component
    {
        private static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyInterpolation interpolation;

        // The default mode is a force over one fixed step, on the default mass of 1.
        public void AddForce(Vector3 force)
        {
            velocity += force * Time.fixedDeltaTime;
        }

        internal override void FixedStepByEngine(float dt)
        {
            if (useGravity)
            {
                velocity += Gravity * dt;
            }
            transform.position += velocity * dt;
        }
    }

    public abstract class Collider : Component
    {
        private static readonly List<Collider> _all = new List<Collider>();

        public bool enabled = true;

        protected Collider()
        {
            _all.Add(this);
        }

        // Enabled colliders of active scene objects whose layer is in the mask.
        internal static List<Collider> Live(int layerMask)
        {
            _all.RemoveAll(c => c == null);
            return _all.FindAll(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        // Where a sphere of the given radius moving along the unit direction first touches this
        // collider, as a distance along the direction; false when it misses or starts inside.
        internal abstract bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 point);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 point)
        {
            // Slab test against the box grown by the radius, in its own (rotated) axes.
            Vector3 c = transform.position;
            Vector3[] axes = { transform.rotation * new Vector3(size.x / 2f, 0f, 0f), transform.rotation * new Vector3(0f, size.y / 2f, 0f), transform.rotation * new Vector3(0f, 0f, size.z / 2f) };
            float tMin = float.MinValue;
            float tMax = float.MaxValue;
            distance = 0f;
            point = c;
            for (int i = 0; i < 3; i++)
            {
                float half = axes[i].magnitude;
                Vector3 u = half > 0f ? axes[i] / half : Vector3.zero;
                float grown = half + radius;
                float o = Vector3.Dot(origin - c, u);
                float d = Vector3.Dot(direction, u);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (Mathf.Abs(o) > grown)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-grown - o) / d;
                float t2 = (grown - o) / d;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax)
                {
                    return false;
                }
            }
            // The grown box has square edges and corners where the sphere's sweep is round: from
            // where it enters, step on by the gap between the sphere and the box until they touch
            // (a cast with no direction goes nowhere).
            for (distance = Mathf.Max(tMin, 0f); direction != Vector3.zero && distance <= tMax; )
            {
                // The point of the box nearest the sphere's centre.
                Vector3 local = origin + direction * distance - c;
                point = c;
                foreach (Vector3 axis in axes)
                {
                    float half = axis.magnitude;
                    if (half > 0f)
                    {
                        point += axis / half * Mathf.Clamp(Vector3.Dot(local, axis / half), -half, half);
                    }
                }
                // Touching within 1e-4, or 1e-6 of the distance far out where floats are coarser.
                float gap = (c + local - point).magnitude - radius;
                if (gap < Mathf.Max(1e-4f, distance * 1e-6f))
                {
                    // Touching where it starts is starting inside.
                    return distance > 0f;
                }
                distance += gap;
            }
            return false;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override bool Cast(Vector3 origin, Vector3 direction, float castRadius, out float distance, out Vector3 point)
        {
            Vector3 c = transform.position;
            float grown = radius + castRadius;
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, direction);
            float e = Vector3.Dot(m, m) - grown * grown;
            distance = 0f;
            point = c;
            float disc = b * b - e;
            if (e <= 0f || b > 0f || disc < 0f)
            {
                return false;
            }
            distance = -b - Mathf.Sqrt(disc);
            point = c + (origin + direction * distance - c).normalized * radius;
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
    }

    // Filled by the host before it sends OnCollisionEnter.
    public class Collision
    {
        public ContactPoint[] contacts { get; set; }
        public Vector3 relativeVelocity { get; set; }
        public GameObject gameObject { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> _names = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName)
        {
            return _names.TryGetValue(layerName, out int layer) ? layer : -1;
        }

        // Host side: the project's own layer names (Unity keeps them in its settings).
        public static void NameLayerByHost(int layer, string layerName)
        {
            _names[layerName] = layer;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Cast(start, end - start, 0f, out hitInfo, (end - start).magnitude, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, 0f, out RaycastHit hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask);
        }

        // The nearest hit within maxDistance.
        private static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider collider in Collider.Live(layerMask))
            {
                if (collider.Cast(origin, dir, radius, out float distance, out Vector3 point) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = point, distance = distance, collider = collider };
                    found = true;
                }
            }
            return found;
        }
    }
}
