/*
 * Stand-in for the Unity engine (UnityEngine): physics queries without a physics engine. Colliders
 * are spheres on their object's layer; 2D colliders are boxes in world units, centred on their
 * object. Only colliders of active objects count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; private set; }

        public Vector3 direction { get; private set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics
    {
        private static IEnumerable<SphereCollider> Spheres(int layerMask)
        {
            return Engine.components.OfType<SphereCollider>()
                .Where(s => s.gameObject.activeInHierarchy && (layerMask & (1 << s.gameObject.layer)) != 0);
        }

        /// <summary>True when a masked collider overlaps the sphere.</summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return Spheres(layerMask).Any(s => Vector3.Distance(s.transform.position, position) < s.radius + radius);
        }

        /// <summary>The nearest masked collider that the segment enters.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Cast(start, end - start, Vector3.Distance(start, end), layerMask, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Cast(ray.origin, ray.direction, float.PositiveInfinity, ~0, out hitInfo);
        }

        // A segment that starts inside a sphere does not hit it.
        private static bool Cast(Vector3 origin, Vector3 direction, float length, int layerMask, out RaycastHit hitInfo)
        {
            Vector3 d = direction.normalized;
            float nearest = length;
            hitInfo = new RaycastHit();
            foreach (SphereCollider s in Spheres(layerMask))
            {
                Vector3 fromCentre = origin - s.transform.position;
                float b = Vector3.Dot(fromCentre, d);
                float c = Vector3.Dot(fromCentre, fromCentre) - s.radius * s.radius;
                float disc = b * b - c;
                if (c <= 0 || disc < 0)
                    continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t >= 0 && t <= nearest)
                {
                    nearest = t;
                    hitInfo.transform = s.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>The box collider whose rectangle holds the origin's x and y.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D();
            hit.collider = Engine.components.OfType<BoxCollider2D>().FirstOrDefault(box =>
                box.gameObject.activeInHierarchy
                && Math.Abs(origin.x - box.transform.position.x) <= box.size.x / 2
                && Math.Abs(origin.y - box.transform.position.y) <= box.size.y / 2);
            return hit;
        }
    }
}
