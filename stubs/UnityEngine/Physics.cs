// Stand-in for Unity's camera and physics queries: the screen point is the world point, rays go from the
// camera along +z, and colliders are boxes and circles in the transform's position and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera
    {
        public static Camera main { get; } = new Camera();
        const float z = -10f;

        /// <summary>
        /// Gives the screen point back unchanged, unlike Unity, which maps it through the camera's
        /// projection and depth.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = new Vector3(position.x, position.y, z) }; }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box on the ray ahead, within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider box in Engine.All<BoxCollider>())
            {
                if (!box.enabled) continue;
                // Unlike Unity, box rotation is ignored and the ray has no direction: only
                // axis-aligned boxes straight ahead along +z, with the origin inside their x–y
                // footprint, can be hit.
                Vector3 s = Vector3.Scale(box.transform.lossyScale, box.size);
                Vector3 c = box.transform.position + Vector3.Scale(box.transform.lossyScale, box.center);
                float d = c.z - Math.Abs(s.z) / 2f - ray.origin.z;
                if (Math.Abs(ray.origin.x - c.x) <= Math.Abs(s.x) / 2f && Math.Abs(ray.origin.y - c.y) <= Math.Abs(s.y) / 2f
                    && d >= 0f && d <= maxDistance && d < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = d };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>Enabled 2D colliders holding the point, on a layer in layerMask, with world z in [minDepth, maxDepth].</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask, float minDepth, float maxDepth)
        {
            var hits = new List<Collider2D>();
            foreach (Collider2D col in Engine.All<Collider2D>())
            {
                Vector3 p = col.transform.position, s = col.transform.lossyScale;
                float dx = point.x - p.x, dy = point.y - p.y;
                bool inside = col is CircleCollider2D c
                    ? dx * dx + dy * dy <= Math.Pow(c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), 2)
                    : Math.Abs(dx) <= Math.Abs(((BoxCollider2D)col).size.x * s.x) / 2f && Math.Abs(dy) <= Math.Abs(((BoxCollider2D)col).size.y * s.y) / 2f;
                if (col.enabled && inside && (layerMask & (1 << col.gameObject.layer)) != 0 && p.z >= minDepth && p.z <= maxDepth)
                {
                    hits.Add(col);
                }
            }
            return hits.ToArray();
        }
    }
}
