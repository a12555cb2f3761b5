// Stand-in for the Unity engine (not Unity): 2D physics on axis-aligned boxes. Nothing simulates bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // From the object's position and the size of its |scale|.
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(offset, scale), new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y)));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;
        public Transform transform => collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        // Edges closer than this across the path do not touch.
        const float Contact = 1e-3f;

        internal static List<Collider2D> Colliders() =>
            Engine.Objects().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        internal static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        /// <summary>The nearest collider on a masked layer that the ray enters within distance; one it starts inside is not hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, new Vector2(0, 0), direction, distance, layerMask);

        /// <summary>The nearest collider that the box touches as it sweeps; one touched at the start is hit at distance 0.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, size, direction, distance, layerMask);

        static RaycastHit2D Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layerMask)
        {
            var nearest = new RaycastHit2D();
            float length = ((Vector3)direction).magnitude;
            if (length == 0)
            {
                return nearest;
            }
            direction *= 1 / length;
            foreach (Collider2D collider in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                // The box's path is the ray's path through the collider grown by half the box.
                Bounds grown = collider.bounds;
                grown.size += new Vector3(size.x, size.y);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool missed = false;
                for (int axis = 0; axis < 2; axis++)
                {
                    float from = axis == 0 ? origin.x : origin.y, step = axis == 0 ? direction.x : direction.y;
                    float low = axis == 0 ? grown.min.x : grown.min.y, high = axis == 0 ? grown.max.x : grown.max.y;
                    if (step == 0)
                    {
                        missed |= from <= low + Contact || from >= high - Contact;
                        continue;
                    }
                    float t1 = (low - from) / step, t2 = (high - from) / step;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (missed || enter > exit || exit < 0 || enter > distance || (enter < 0 && size.x == 0 && size.y == 0))
                {
                    continue;
                }
                enter = Math.Max(enter, 0);
                if (!nearest || enter < nearest.distance)
                {
                    nearest = new RaycastHit2D { collider = collider, distance = enter, point = (Vector3)origin + (Vector3)direction * enter };
                }
            }
            return nearest;
        }
    }
}
