// Stand-in for the Unity engine's 2D physics: circle colliders, bodies that keep the force they
// are given (nothing moves or falls here), circle overlaps and point hits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        // In the world the radius is scaled by the largest axis of lossyScale.
        internal float worldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        public override Bounds bounds => new Bounds(transform.position, new Vector3(worldRadius * 2, worldRadius * 2, 0));
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // Every active circle collider whose circle meets this one.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            var found = new List<Collider2D>();
            foreach (CircleCollider2D circle in Object.FindObjectsOfType<CircleCollider2D>())
            {
                if (Vector3.Distance((Vector2)circle.transform.position, point) <= radius + circle.worldRadius)
                    found.Add(circle);
            }
            return found.ToArray();
        }

        // Only the point form is here: the hit is on the nearest collider whose circle holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (CircleCollider2D circle in Object.FindObjectsOfType<CircleCollider2D>())
            {
                float dist = Vector3.Distance((Vector2)circle.transform.position, origin);
                if (dist <= circle.worldRadius && dist < nearest)
                {
                    nearest = dist;
                    hit.collider = circle;
                }
            }
            return hit;
        }
    }
}
