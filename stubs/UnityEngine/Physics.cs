// Stand-in for the Unity engine's physics and camera (UnityEngine), kept plain: a Collider is a
// sphere, triggers fire when two enabled colliders begin to overlap, a ray finds the nearest
// collider, a Rigidbody falls and drifts, and a Camera is a perspective camera with a 60 degree
// field of view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        /// <summary>The sphere's radius, scaled by its object's largest scale.</summary>
        public float radius = 0.5f;

        internal float world_radius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class Rigidbody : Component
    {
        public float drag;
        public bool useGravity = true;
        public bool freezeRotation;
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;

        internal void move()
        {
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            velocity *= Math.Max(0, 1 - drag * Time.deltaTime);
            transform.position += velocity * Time.deltaTime;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() => touching.Clear();

        static List<Collider> colliders(IEnumerable<GameObject> objects) =>
            objects.SelectMany(o => o.components).OfType<Collider>().Where(c => c.live).ToList();

        /// <summary>Moves the rigid bodies, then calls OnTriggerEnter on both sides of each pair of
        /// colliders that begin to overlap. Only the objects that were in the scene when the frame
        /// began take part: as in Unity, an object is started before it meets the physics.</summary>
        internal static void step(List<GameObject> objects)
        {
            foreach (var body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Rigidbody>().ToList())
                body.move();
            var all = colliders(objects);
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject) continue;
                    float reach = a.world_radius + b.world_radius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude > reach * reach) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in entered)
            {
                trigger(a, b);
                trigger(b, a);
            }
        }

        static void trigger(Collider self, Collider other)
        {
            if (!self.live || !other.live) return;
            foreach (var component in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (component.enabled) PlayerLoop.message(component, "OnTriggerEnter", other);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance);

        /// <summary>The nearest collider along the ray; one that holds the origin is not seen.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (var c in colliders(PlayerLoop.scene))
            {
                Vector3 to = c.transform.position - ray.origin;
                float r = c.world_radius, along = Vector3.Dot(to, ray.direction);
                float miss = to.sqrMagnitude - along * along;
                if (to.sqrMagnitude <= r * r || miss > r * r) continue;
                float t = along - (float)Math.Sqrt(r * r - miss);
                if (t < 0 || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t };
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main =>
            PlayerLoop.scene.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float tan_half => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(p.x / (p.z * tan_half * aspect) * 0.5f + 0.5f, p.y / (p.z * tan_half) * 0.5f + 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var p = new Vector3((position.x - 0.5f) * 2 * position.z * tan_half * aspect, (position.y - 0.5f) * 2 * position.z * tan_half, position.z);
            return transform.position + transform.rotation * p;
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 1)) - transform.position);
    }
}
