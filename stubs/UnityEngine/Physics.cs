// Stand-in for the Unity engine's physics queries: colliders (box and mesh), raycasts and
// trigger overlaps. No bodies are simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
    }

    public struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 center, Vector3 size) { min = center - size / 2; max = center + size / 2; }
        public Vector3 center { get { return (min + max) / 2; } }
        public Vector3 size { get { return max - min; } }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
        public bool Contains(Vector3 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }

        /// <summary>The triangles of this collider in world space.</summary>
        internal abstract IEnumerable<(Vector3, Vector3, Vector3)> Triangles();

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var (a, b, c) in Triangles())
            {
                if (!Intersect(ray, a, b, c, out float t, out Vector3 n) || t > maxDistance) continue;
                if (found && t >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = this };
            }
            return found;
        }

        static bool Intersect(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float t, out Vector3 normal)
        {
            t = 0;
            Vector3 e1 = b - a, e2 = c - a;
            normal = Vector3.Cross(e1, e2).normalized;
            Vector3 p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-8f) return false;
            float inv = 1f / det;
            Vector3 s = ray.origin - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(ray.direction, q) * inv;
            if (v < 0 || u + v > 1) return false;
            t = Vector3.Dot(e2, q) * inv;
            if (Vector3.Dot(normal, ray.direction) > 0) normal = -normal;
            return t > 1e-5f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3[] Corners()
        {
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
                corners[i] = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
            return corners;
        }

        public override Bounds bounds
        {
            get
            {
                var c = Corners();
                return new Bounds { min = c.Aggregate(Vector3.Min), max = c.Aggregate(Vector3.Max) };
            }
        }

        static readonly int[] faces = { 0, 2, 3, 1, 4, 5, 7, 6, 0, 1, 5, 4, 2, 6, 7, 3, 0, 4, 6, 2, 1, 3, 7, 5 };

        internal override IEnumerable<(Vector3, Vector3, Vector3)> Triangles()
        {
            var c = Corners();
            for (int f = 0; f < 24; f += 4)
            {
                yield return (c[faces[f]], c[faces[f + 1]], c[faces[f + 2]]);
                yield return (c[faces[f]], c[faces[f + 2]], c[faces[f + 3]]);
            }
        }

        internal bool Contains(Vector3 worldPoint)
        {
            Vector3 local = transform.InverseTransformPoint(worldPoint) - center;
            return Mathf.Abs(local.x) < size.x / 2 && Mathf.Abs(local.y) < size.y / 2 && Mathf.Abs(local.z) < size.z / 2;
        }
    }

    /// <summary>
    /// Collides as a box of center and size, like its base class, and radius takes part in no query
    /// here, unlike Unity, where the shape is a sphere of that radius.
    /// </summary>
    public class SphereCollider : BoxCollider
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Also collides as a box of center and size, where Unity uses a capsule shape.
    /// </summary>
    public class CapsuleCollider : BoxCollider { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        Vector3[] boundedVertices;
        Bounds localBounds;

        /// <summary>The world box around the mesh's local bounds, which are kept while its vertices stay.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null || sharedMesh.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
                if (boundedVertices != sharedMesh.vertices)
                {
                    boundedVertices = sharedMesh.vertices;
                    localBounds = new Bounds { min = boundedVertices.Aggregate(Vector3.Min), max = boundedVertices.Aggregate(Vector3.Max) };
                }
                var points = new Vector3[8];
                for (int i = 0; i < 8; i++)
                    points[i] = transform.TransformPoint(new Vector3((i & 1) == 0 ? localBounds.min.x : localBounds.max.x,
                        (i & 2) == 0 ? localBounds.min.y : localBounds.max.y, (i & 4) == 0 ? localBounds.min.z : localBounds.max.z));
                return new Bounds { min = points.Aggregate(Vector3.Min), max = points.Aggregate(Vector3.Max) };
            }
        }

        internal override IEnumerable<(Vector3, Vector3, Vector3)> Triangles()
        {
            if (sharedMesh == null) yield break;
            var v = sharedMesh.vertices;
            var t = sharedMesh.triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
                yield return (transform.TransformPoint(v[t[i]]), transform.TransformPoint(v[t[i + 1]]), transform.TransformPoint(v[t[i + 2]]));
        }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Chunk" };
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Active()
        {
            foreach (var go in GameObject.Live)
                if (go.activeInHierarchy)
                    foreach (var c in go.GetComponents<Collider>())
                        if (c.enabled) yield return c;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out _, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest hit among active colliders on the masked layers; triggers are
        /// skipped, and a ray that starts inside a box does not hit it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var c in Active())
            {
                // Triggers are always passed over, and no argument can choose otherwise; in Unity
                // raycasts hit triggers by default.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c is BoxCollider box && box.Contains(ray.origin)) continue;
                if (!RayMeetsBox(ray, c.bounds, maxDistance)) continue;
                if (!c.Raycast(ray, out RaycastHit hit, maxDistance)) continue;
                if (found && hit.distance >= hitInfo.distance) continue;
                hitInfo = hit;
                found = true;
            }
            return found;
        }

        /// <summary>Whether the ray meets the box within maxDistance: a cheap test before the triangles.</summary>
        static bool RayMeetsBox(Ray ray, Bounds b, float maxDistance)
        {
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < b.min[i] - 1e-4f || o > b.max[i] + 1e-4f) return false; continue; }
                float t1 = (b.min[i] - 1e-4f - o) / d, t2 = (b.max[i] + 1e-4f - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far) return false;
            }
            return true;
        }

        /// <summary>Sends trigger enter, stay and exit between overlapping colliders where one is a trigger.</summary>
        internal static void SendTriggers(HashSet<(Collider, Collider)> touching)
        {
            var colliders = Active().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Overlap is judged by world bounding boxes rather than the shapes, and no
                    // Rigidbody is needed, whereas Unity sends trigger messages only when the
                    // shapes touch and one of the pair has a Rigidbody.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var pair in now)
                Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.ToArray())
                if (!now.Contains(pair)) Send(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider, Collider) pair, string message)
        {
            foreach (var mb in pair.Item1.GetComponents<MonoBehaviour>()) if (mb.enabled) Loop.Call(mb, message, pair.Item2);
            foreach (var mb in pair.Item2.GetComponents<MonoBehaviour>()) if (mb.enabled) Loop.Call(mb, message, pair.Item1);
        }
    }
}
