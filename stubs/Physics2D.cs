// Stand-in for UnityEngine's 2D physics: bodies, colliders, joints, materials and line/shape queries as plain data and geometry; nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    /// <summary>The 3D physics settings; only gravity is kept.</summary>
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// <summary>
        /// Every collider the segment touches, one hit each at its first entry point, nearest first.
        /// A start inside a shape gives a hit at the start with distance 0.
        /// </summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float length = (end - start).magnitude;
            foreach (Collider2D c in Collider2D.inScene(layerMask))
            {
                float t;
                Vector2 n;
                if (c.worldShape().entry(start, end, 0f, out t, out n))
                {
                    Vector2 p = Vector2.Lerp(start, end, t);
                    hits.Add(new RaycastHit2D(c, p, p, t * length));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>Puts the settings back to Unity's defaults (for the host between runs).</summary>
        public static void resetDefaults()
        {
            gravity = new Vector2(0f, -9.81f);
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
        }
    }

    public struct RaycastHit2D
    {
        private Collider2D hitCollider;

        public RaycastHit2D(Collider2D collider, Vector2 point, Vector2 centroid, float distance) : this()
        {
            hitCollider = collider;
            this.point = point;
            this.centroid = centroid;
            this.distance = distance;
        }

        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get { return hitCollider; } }
        public Rigidbody2D rigidbody { get { return hitCollider != null ? hitCollider.attachedRigidbody : null; } }

        /// <summary>The hit body's transform, or the collider's when it has no body; null when nothing was hit.</summary>
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : hitCollider != null ? hitCollider.transform : null; } }
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public PhysicsMaterial2D sharedMaterial;
        private float bodyMass = 1f;

        public float mass { get { return bodyMass; } set { bodyMass = Mathf.Max(value, 0.0001f); } }

        /// <summary>Changes the velocity at once (a Force acts for one fixed step); only dynamic bodies respond.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
                return;
            Vector2 change = force / bodyMass;
            velocity += mode == ForceMode2D.Force ? change * Time.fixedDeltaTime : change;
        }
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
    }

    public struct JointMotor2D
    {
        private float speed;
        public float motorSpeed { get { return speed; } set { speed = value; } }
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
    }

    public class AnchoredJoint2D : Joint2D
    {
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public JointMotor2D motor;
    }

    public class WheelJoint2D : AnchoredJoint2D
    {
        public JointMotor2D motor;
    }

    /// <summary>
    /// What OnCollisionEnter2D/Exit2D get: the other object of the contact. The constructors are
    /// ours, for the host to build one for a contact.
    /// </summary>
    public class Collision2D
    {
        private Collider2D other;
        private GameObject otherObject;

        public Collision2D() { }

        /// <summary>A contact with an object, using its first Collider2D when it has one.</summary>
        public Collision2D(GameObject other)
        {
            this.other = other != null ? other.GetComponent<Collider2D>() : null;
            otherObject = other;
        }

        public Rigidbody2D rigidbody { get { return other != null ? other.attachedRigidbody : null; } }

        /// <summary>The other body's transform, or the other collider's when it has no body.</summary>
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : otherObject != null ? otherObject.transform : null; } }
    }

    /// <summary>
    /// A collider's shape in world space: segments thickened by radius, plus filled loops
    /// (even-odd over all loops).
    /// </summary>
    internal class Shape2D
    {
        public List<Vector2> from = new List<Vector2>();
        public List<Vector2> to = new List<Vector2>();
        public List<Vector2[]> loops = new List<Vector2[]>();
        public List<Vector2> corners = new List<Vector2>();
        public float radius;
        public Vector2 centre;

        public void addLoop(Vector2[] pts)
        {
            if (pts.Length == 0)
                return;
            loops.Add(pts);
            corners.AddRange(pts);
            for (int i = 0; i < pts.Length; i++)
                addSegment(pts[i], pts[(i + 1) % pts.Length]);
        }

        public void addChain(Vector2[] pts)
        {
            corners.AddRange(pts);
            if (pts.Length == 1)
                addSegment(pts[0], pts[0]);
            for (int i = 0; i + 1 < pts.Length; i++)
                addSegment(pts[i], pts[i + 1]);
        }

        void addSegment(Vector2 a, Vector2 b) { from.Add(a); to.Add(b); }

        static float cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        static Vector2 closest(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = ab.sqrMagnitude;
            return len2 <= 0f ? a : a + ab * Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2);
        }

        public bool inLoops(Vector2 p)
        {
            bool inside = false;
            foreach (Vector2[] loop in loops)
            {
                for (int i = 0, j = loop.Length - 1; i < loop.Length; j = i++)
                {
                    if ((loop[i].y > p.y) != (loop[j].y > p.y) &&
                        p.x < (loop[j].x - loop[i].x) * (p.y - loop[i].y) / (loop[j].y - loop[i].y) + loop[i].x)
                        inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>Whether p is in the shape grown by extra.</summary>
        public bool contains(Vector2 p, float extra)
        {
            if (inLoops(p))
                return true;
            float r = radius + extra;
            if (r <= 0f)
                return false;
            for (int i = 0; i < from.Count; i++)
            {
                if ((closest(p, from[i], to[i]) - p).sqrMagnitude <= r * r)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// First point of segment p-q inside the shape grown by extra, as a fraction t of p-q, with
        /// the surface normal there.
        /// </summary>
        public bool entry(Vector2 p, Vector2 q, float extra, out float t, out Vector2 normal)
        {
            Vector2 d = q - p;
            if (contains(p, extra))
            {
                t = 0f;
                normal = -d.normalized;
                return true;
            }
            float r = radius + extra;
            t = 2f;
            for (int i = 0; i < from.Count; i++)
            {
                Vector2 a = from[i], b = to[i], s = b - a;
                if (r <= 0f)
                {
                    t = Mathf.Min(t, segment(p, d, a, s));
                    continue;
                }
                t = Mathf.Min(t, circle(p, d, a, r));
                t = Mathf.Min(t, circle(p, d, b, r));
                if (s.sqrMagnitude > 0f)
                {
                    Vector2 side = new Vector2(-s.y, s.x).normalized * r;
                    t = Mathf.Min(t, segment(p, d, a + side, s));
                    t = Mathf.Min(t, segment(p, d, a - side, s));
                }
            }
            normal = Vector2.zero;
            if (t > 1f)
                return false;
            // The normal points from the nearest piece of the shape to the hit point.
            Vector2 hit = p + d * t;
            float best = float.MaxValue;
            for (int i = 0; i < from.Count; i++)
            {
                Vector2 c = closest(hit, from[i], to[i]);
                float dist = (hit - c).sqrMagnitude;
                if (dist < best)
                {
                    best = dist;
                    Vector2 s = to[i] - from[i];
                    normal = r > 0f && dist > 1e-12f ? (hit - c).normalized : new Vector2(-s.y, s.x).normalized;
                }
            }
            if (Vector2.Dot(normal, d) > 0f)
                normal = -normal;
            return true;
        }

        // Fraction along p + d*t where it crosses segment a + s*u, or 2 for none.
        static float segment(Vector2 p, Vector2 d, Vector2 a, Vector2 s)
        {
            float denom = cross(d, s);
            if (Mathf.Abs(denom) < 1e-12f)
                return 2f;
            float t = cross(a - p, s) / denom, u = cross(a - p, d) / denom;
            return t >= 0f && t <= 1f && u >= 0f && u <= 1f ? t : 2f;
        }

        // Fraction along p + d*t where it enters the circle (c, r), or 2 for none.
        static float circle(Vector2 p, Vector2 d, Vector2 c, float r)
        {
            Vector2 f = p - c;
            float a = Vector2.Dot(d, d), b = 2f * Vector2.Dot(f, d), k = Vector2.Dot(f, f) - r * r;
            float disc = b * b - 4f * a * k;
            if (a <= 0f || disc < 0f)
                return 2f;
            float t = (-b - Mathf.Sqrt(disc)) / (2f * a);
            return t >= 0f && t <= 1f ? t : 2f;
        }

        /// <summary>Whether two shapes touch or overlap.</summary>
        public bool overlaps(Shape2D o)
        {
            float r = radius + o.radius;
            for (int i = 0; i < from.Count; i++)
            {
                if (o.inLoops(from[i]))
                    return true;
                for (int j = 0; j < o.from.Count; j++)
                {
                    if (segmentDistance(from[i], to[i], o.from[j], o.to[j]) <= r)
                        return true;
                }
            }
            for (int j = 0; j < o.from.Count; j++)
            {
                if (inLoops(o.from[j]))
                    return true;
            }
            return false;
        }

        static float segmentDistance(Vector2 a, Vector2 b, Vector2 c, Vector2 e)
        {
            if (segment(a, b - a, c, e - c) <= 1f)
                return 0f;
            return Mathf.Sqrt(Mathf.Min(Mathf.Min((closest(a, c, e) - a).sqrMagnitude, (closest(b, c, e) - b).sqrMagnitude),
                Mathf.Min((closest(c, a, b) - c).sqrMagnitude, (closest(e, a, b) - e).sqrMagnitude)));
        }

        public Bounds bounds(float z)
        {
            Vector2 first = corners.Count > 0 ? corners[0] : centre;
            Bounds b = new Bounds(new Vector3(first.x, first.y, z), Vector3.zero);
            foreach (Vector2 v in corners)
                b.Encapsulate(new Vector3(v.x, v.y, z));
            b.extents += new Vector3(radius, radius, 0f);
            return b;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        /// <summary>The Rigidbody2D on this object or the nearest parent, or null.</summary>
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>World-space box around the shape; empty when the collider is disabled or inactive.</summary>
        public Bounds bounds { get { return isActiveAndEnabled ? worldShape().bounds(transform.position.z) : new Bounds(); } }

        public bool OverlapPoint(Vector2 point) { return inWorld() && worldShape().contains(point, 0f); }

        /// <summary>
        /// Sweeps this shape from where it is along direction and fills results with the other
        /// colliders it would touch, nearest first; centroid is this shape's centre at the hit.
        /// </summary>
        public int Cast(Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, bool ignoreSiblingColliders = true)
        {
            Vector2 dir = direction.normalized;
            if (results == null || !inWorld() || dir.sqrMagnitude == 0f)
                return 0;
            float length = Mathf.Min(distance, 100000f);
            Shape2D me = worldShape();
            Rigidbody2D body = attachedRigidbody;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in inScene(~0))
            {
                if (c == this || (ignoreSiblingColliders && (body != null ? c.attachedRigidbody == body : c.gameObject == gameObject && c.attachedRigidbody == null)))
                    continue;
                Shape2D other = c.worldShape();
                if (me.overlaps(other))
                {
                    hits.Add(new RaycastHit2D(c, me.centre, me.centre, 0f));
                    continue;
                }
                float best = 2f, t;
                Vector2 point = Vector2.zero, normal = Vector2.zero, n;
                // First contact of two shapes moving apart by translation is always a corner of
                // one against the other, so corners of both are tried.
                foreach (Vector2 v in me.corners)
                {
                    if (other.entry(v, v + dir * length, me.radius, out t, out n) && t < best)
                    {
                        best = t;
                        normal = n;
                        point = v + dir * (t * length) - n * me.radius;
                    }
                }
                foreach (Vector2 w in other.corners)
                {
                    if (me.entry(w, w - dir * length, other.radius, out t, out n) && t < best)
                    {
                        best = t;
                        normal = -n;
                        point = w + normal * other.radius;
                    }
                }
                if (best <= 1f)
                    hits.Add(new RaycastHit2D(c, point, me.centre + dir * (best * length), best * length));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            int count = Mathf.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++)
                results[i] = hits[i];
            return count;
        }

        /// <summary>Whether this collider is part of the physics world (enabled, active, body simulated).</summary>
        internal bool inWorld() { return isActiveAndEnabled && (attachedRigidbody == null || attachedRigidbody.simulated); }

        /// <summary>The colliders queries can see.</summary>
        internal static List<Collider2D> inScene(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c != null && c.inWorld() && ((1 << c.gameObject.layer) & layerMask) != 0)
                    list.Add(c);
            }
            return list;
        }

        /// <summary>A local point of the shape (before offset) in world space.</summary>
        protected Vector2 world(Vector2 local) { return transform.TransformPoint(local + offset); }

        protected Vector2[] world(Vector2[] local)
        {
            Vector2[] w = new Vector2[local.Length];
            for (int i = 0; i < w.Length; i++)
                w[i] = world(local[i]);
            return w;
        }

        internal Shape2D worldShape()
        {
            Shape2D shape = new Shape2D();
            shape.centre = world(Vector2.zero);
            buildShape(shape);
            return shape;
        }

        internal virtual void buildShape(Shape2D shape) { }

        protected float largestScale()
        {
            Vector3 s = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void buildShape(Shape2D shape)
        {
            float x = size.x / 2f, y = size.y / 2f;
            shape.addLoop(new Vector2[] { world(new Vector2(-x, -y)), world(new Vector2(x, -y)), world(new Vector2(x, y)), world(new Vector2(-x, y)) });
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void buildShape(Shape2D shape)
        {
            shape.addChain(new Vector2[] { shape.centre });
            shape.radius = radius * largestScale();
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        // Unity starts with a default shape; ours starts with one empty path until SetPath.
        private List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

        public int pathCount
        {
            get { return paths.Count; }
            set
            {
                while (paths.Count < value)
                    paths.Add(new Vector2[0]);
                if (paths.Count > value)
                    paths.RemoveRange(value, paths.Count - value);
            }
        }

        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= pathCount)
                pathCount = index + 1;
            paths[index] = (Vector2[])points.Clone();
        }

        internal override void buildShape(Shape2D shape)
        {
            foreach (Vector2[] path in paths)
                shape.addLoop(world(path));
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public float edgeRadius;
        private Vector2[] edgePoints = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public Vector2[] points { get { return (Vector2[])edgePoints.Clone(); } set { edgePoints = (Vector2[])value.Clone(); } }

        public int pointCount { get { return edgePoints.Length; } }

        internal override void buildShape(Shape2D shape)
        {
            shape.addChain(world(edgePoints));
            // A bare edge still gets a hair of thickness so a point or line can touch it.
            shape.radius = Mathf.Max(edgeRadius, 0.0001f);
        }
    }
}
