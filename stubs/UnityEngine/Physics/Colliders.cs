// Stand-in for the Unity engine's Collider, BoxCollider, SphereCollider, Rigidbody and ForceMode.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        internal virtual bool Raycast(Vector3 origin, Vector3 dir, out float distance) { distance = 0f; return false; }
        internal virtual bool Overlaps(Vector3 point, float radius) { return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        Vector3 HalfExtents()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }

        internal override Bounds WorldBounds()
        {
            Vector3 c = transform.TransformPoint(center), h = HalfExtents();
            Quaternion q = transform.rotation;
            Bounds b = new Bounds(c, Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(c + q * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
            return b;
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 lo = inv * (origin - transform.TransformPoint(center)), ld = inv * dir, he = HalfExtents();
            float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z }, h = { he.x, he.y, he.z };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (Mathf.Abs(o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            distance = tMin;
            return tMin >= 0f && tMin <= tMax;
        }

        internal override bool Overlaps(Vector3 point, float radius)
        {
            Vector3 c = transform.TransformPoint(center), h = HalfExtents();
            Vector3 p = Quaternion.Inverse(transform.rotation) * (point - c);
            Vector3 closest = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
            return (p - closest).sqrMagnitude <= radius * radius;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius())); }

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance)
        {
            Vector3 oc = origin - transform.TransformPoint(center);
            float r = WorldRadius(), b = Vector3.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - r * r);
            distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
            return oc.sqrMagnitude >= r * r && disc >= 0f && distance >= 0f;
        }

        internal override bool Overlaps(Vector3 point, float radius)
        {
            float r = WorldRadius() + radius;
            return (point - transform.TransformPoint(center)).sqrMagnitude <= r * r;
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }

        /// <summary>
        /// Unlike Unity, which applies the force during the next physics step, the stub changes
        /// velocity at once. Force divides by mass and scales by fixedDeltaTime, Impulse only
        /// divides, Acceleration only scales, and VelocityChange adds as given. For example, with
        /// mass 2 and fixedDeltaTime 0.02, Force (0,100,0) adds (0,1,0).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic || !gameObject.activeInHierarchy) return;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force *= Time.fixedDeltaTime;
            velocity += force;
        }
    }
}
