// Stand-in for Unity's physics members that the scripts call (Physics2D, Collider2D,
// BoxCollider2D, Rigidbody2D, RaycastHit2D, LayerMask, and the 3D BoxCollider): not Unity.
// Queries work on the world rectangles of the active box colliders, without rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        /// <summary>
        /// The world rectangle: position plus offset, size times the scale.
        /// </summary>
        internal void Bounds(out Vector2 p_min, out Vector2 p_max)
        {
            Vector2 center = (Vector2)transform.position + offset;
            Vector2 half = Vector2.Scale(size, transform.localScale) * 0.5f;
            p_min = center - half;
            p_max = center + half;
        }

        internal bool Overlaps(Vector2 p_min, Vector2 p_max)
        {
            Bounds(out Vector2 min, out Vector2 max);
            return min.x < p_max.x && p_min.x < max.x && min.y < p_max.y && p_min.y < max.y;
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position { get { return transform.position; } }
        public Vector2 velocity { get; set; }

        public void MovePosition(Vector2 p_position)
        {
            transform.position = p_position;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask p_mask) { return p_mask.value; }
        public static implicit operator LayerMask(int p_value) { return new LayerMask { value = p_value }; }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapBoxAll(Vector2 p_point, Vector2 p_size, float p_angle)
        {
            Vector2 half = p_size * 0.5f;
            return EngineLoop.Active<BoxCollider2D>().Where(c => c.Overlaps(p_point - half, p_point + half)).ToArray<Collider2D>();
        }

        /// <summary>
        /// The colliders on a layer in the mask that the segment meets, nearest first; a ray that
        /// starts inside a box hits it at distance 0.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 p_origin, Vector2 p_direction, float p_distance, int p_layerMask)
        {
            p_direction.Normalize();
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (BoxCollider2D collider in EngineLoop.Active<BoxCollider2D>())
            {
                if ((p_layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                collider.Bounds(out Vector2 min, out Vector2 max);
                float enter = 0f;
                float exit = p_distance;
                if (Slab(p_origin.x, p_direction.x, min.x, max.x, ref enter, ref exit) && Slab(p_origin.y, p_direction.y, min.y, max.y, ref enter, ref exit))
                {
                    hits.Add(new RaycastHit2D { transform = collider.transform, distance = enter });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Narrows [p_enter, p_exit] to the part of the ray within one axis' slab of the box.
        private static bool Slab(float p_origin, float p_direction, float p_min, float p_max, ref float p_enter, ref float p_exit)
        {
            if (p_direction == 0f)
            {
                return p_origin >= p_min && p_origin <= p_max;
            }
            float t1 = (p_min - p_origin) / p_direction;
            float t2 = (p_max - p_origin) / p_direction;
            p_enter = Math.Max(p_enter, Math.Min(t1, t2));
            p_exit = Math.Min(p_exit, Math.Max(t1, t2));
            return p_enter <= p_exit;
        }
    }
}
