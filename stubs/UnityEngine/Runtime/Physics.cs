// Part of the stand-in for the Unity engine: colliders keep their shape and bounds; there is no physics
// engine (nothing moves or collides), but a raycast finds the enabled colliders of the active objects on
// its layers: boxes, and the front faces of mesh colliders, not from inside.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit) { hit = new RaycastHit(); return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { return Renderer.WorldBounds(transform, new Bounds(center, size)); } }

        // Added to an object that has a mesh, the box takes the mesh's bounds, as the engine's does (else a unit box).
        internal void FitMesh()
        {
            MeshFilter f = GetComponent<MeshFilter>();
            if (f == null || f.sharedMesh == null || f.sharedMesh.vertices.Length == 0) return;
            center = f.sharedMesh.bounds.center;
            size = f.sharedMesh.bounds.size;
        }

        // The slabs of the box in its own space; the ray enters through the face of the last slab it enters.
        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
                float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                if (a > b) { float s = a; a = b; b = s; }
                if (a > near) { near = a; axis = i; }
                if (b < far) far = b;
            }
            if (axis < 0 || near < 0 || near > far) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1f : 1f;
            Vector3 point = transform.TransformPoint(o + d * near);
            return RaycastHit.Make(ray, point, transform.TransformDirection(n), maxDistance, this, out hit);
        }
    }

    public class MeshCollider : Collider
    {
        Mesh m_Mesh;
        bool m_Set;
        // Added to an object that has a mesh, the collider takes that mesh, as the engine's does.
        public Mesh sharedMesh
        {
            get
            {
                MeshFilter f = m_Set ? null : GetComponent<MeshFilter>();
                if (f != null) m_Mesh = f.sharedMesh;
                m_Set = true;
                return m_Mesh;
            }
            set { m_Mesh = value; m_Set = true; }
        }
        public override Bounds bounds { get { return sharedMesh == null ? base.bounds : Renderer.WorldBounds(transform, sharedMesh.bounds); } }

        // The nearest front face (wound clockwise as seen by the ray) that the ray crosses; a mirroring scale
        // (an odd number of negative axes) turns the faces round, as the engine's does; a ray on the edge two faces
        // share hits them (rounding may not leave it outside both).
        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Mesh mesh = sharedMesh;
            if (mesh == null) return false;
            Vector3[] v = mesh.vertices;
            int[] tri = mesh.triangles;
            for (int i = 0; i < v.Length; i++) v[i] = transform.TransformPoint(v[i]);
            Vector3 scale = transform.lossyScale;
            float side = scale.x * scale.y * scale.z < 0f ? -1f : 1f;
            bool found = false;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a, n = Vector3.Cross(e1, e2) * side;
                Vector3 p = Vector3.Cross(ray.direction, e2), s = ray.origin - a, q = Vector3.Cross(s, e1);
                float det = Vector3.Dot(e1, p);
                if (Vector3.Dot(ray.direction, n) >= 0f || Mathf.Abs(det) < 1e-12f) continue;
                float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(ray.direction, q) / det, t = Vector3.Dot(e2, q) / det;
                RaycastHit h;
                if (u >= -1e-5f && w >= -1e-5f && u + w <= 1.00001f && t >= 0f && (!found || t < hit.distance) && RaycastHit.Make(ray, ray.GetPoint(t), n, maxDistance, this, out h))
                {
                    hit = h;
                    found = true;
                }
            }
            return found;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; private set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }

        internal static bool Make(Ray ray, Vector3 point, Vector3 normal, float maxDistance, Collider collider, out RaycastHit hit)
        {
            hit = new RaycastHit { point = point, normal = normal.normalized, distance = Vector3.Distance(ray.origin, point), collider = collider };
            return hit.distance <= maxDistance;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit h in RaycastAll(ray, maxDistance, layerMask))
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            return found;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        // In the order of the scene's objects, not by distance (as the engine gives no order either).
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
                if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                    foreach (Component c in go.m_Components)
                    {
                        Collider col = c as Collider;
                        RaycastHit h;
                        if (col != null && !col.m_Destroyed && col.enabled && col.Intersect(ray, maxDistance, out h)) hits.Add(h);
                    }
            return hits.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        }
    }
}
