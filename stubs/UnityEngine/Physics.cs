// Stand-in for the Unity engine (not Unity's code): trigger overlaps by radius and a ground plane at y = 0.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual float reach { get { return 0; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float reach { get { return radius; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override float reach { get { return radius; } }
    }

    public struct LayerMask { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction / direction.magnitude; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Hits only a ground plane at y = 0 and ignores colliders and the layer mask, unlike
        /// Unity, whose raycast tests colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, LayerMask layerMask)
        {
            hit = new RaycastHit();
            if (ray.direction.y == 0) return false;
            float distance = -ray.origin.y / ray.direction.y;
            if (distance < 0 || distance > maxDistance) return false;
            hit.point = ray.origin + ray.direction * distance;
            return true;
        }

        /// <summary>
        /// Any overlapping pair gets trigger messages here, with no isTrigger flag or Rigidbody
        /// needed as in Unity, and capsule height is ignored.
        /// </summary>
        internal static void Step()
        {
            var colliders = Engine.components.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    float reach = a.reach + b.reach;
                    if (!Related(a.transform, b.transform) && !Related(b.transform, a.transform)
                        && (a.transform.position - b.transform.position).sqrMagnitude < reach * reach)
                        now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Related(Transform a, Transform b)
        {
            for (; b != null; b = b.parent) if (a == b) return true;
            return false;
        }

        static void Tell((Collider, Collider) pair, string message)
        {
            Tell(pair.Item1, pair.Item2, message);
            Tell(pair.Item2, pair.Item1, message);
        }

        static void Tell(Collider to, Collider other, string message)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, message, other);
        }
    }
}
