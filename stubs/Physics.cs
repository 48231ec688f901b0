// Stand-in for the Unity engine's physics (part of the Unity stand-in): a plain physics for flat courses with no
// gravity. Bodies move by their velocity and are slowed by their drag and angular drag; sphere colliders meet, and a
// ray cast straight down finds the mesh triangle under a point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag, angularDrag, mass = 1;
        public bool freezeRotation, useGravity = true, isKinematic;
        Vector3 force;
        HashSet<Collider> contacts = new HashSet<Collider>();

        // the force acts over the next frame step
        public void AddForce(Vector3 force) => this.force += force;

        internal void Step(float step, List<SphereCollider> spheres)
        {
            velocity += force * (step / mass);
            force = Vector3.zero;
            var move = velocity * step;
            var own = GetComponent<SphereCollider>();
            var touching = new HashSet<Collider>();
            var messages = new List<(string, object)>();
            var hits = own == null || !own.enabled ? Enumerable.Empty<(SphereCollider, float)>() : spheres
                .Where(other => other != own)
                .Select(other => (other, Touch(transform.position, move, other.transform.position, own.radius + other.radius)))
                .Where(hit => hit.Item2 >= 0)
                .OrderBy(hit => hit.Item2);
            foreach (var (other, at) in hits)
            {
                touching.Add(other);
                if (contacts.Contains(other))
                {
                    continue;
                }
                if (own.isTrigger || other.isTrigger)
                {
                    messages.Add(("OnTriggerEnter", other));
                    continue;
                }
                // a solid contact stops the body where it touches
                messages.Add(("OnCollisionEnter", new Collision { gameObject = other.gameObject }));
                move = move * at;
                velocity = Vector3.zero;
                break;
            }
            contacts = touching;
            transform.position += move;
            velocity = velocity * Math.Max(0, 1 - (drag + angularDrag) * step);
            foreach (var script in gameObject.GetComponents<MonoBehaviour>())
            {
                messages.ForEach(m => script.Send(m.Item1, m.Item2));
            }
        }

        // the first part (0 to 1) of the move from p by d at which a sphere there touches one of radius r at c, or -1
        static float Touch(Vector3 p, Vector3 d, Vector3 c, float r)
        {
            var f = p - c;
            float a = Vector3.Dot(d, d), b = Vector3.Dot(f, d), k = Vector3.Dot(f, f) - r * r;
            if (k <= 0)
            {
                return 0;
            }
            var disc = b * b - a * k;
            if (a == 0 || b >= 0 || disc < 0)
            {
                return -1;
            }
            var t = (-b - (float)Math.Sqrt(disc)) / a;
            return t <= 1 ? t : -1;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    // collides with the mesh of its object's MeshFilter
    public class MeshCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public int triangleIndex;
    }

    public static class Physics
    {
        // moves every body that is active and not kinematic by one frame step
        internal static void Step(float step)
        {
            var live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
            var spheres = live.Select(o => o.GetComponent<SphereCollider>()).Where(c => c != null && c.enabled).ToList();
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic).ToList())
            {
                body.Step(step, spheres);
            }
        }

        // casts straight down only, the one way the scripts cast: the highest triangle under the origin
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            var best = float.MinValue;
            foreach (var collider in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<MeshCollider>()).Where(c => c != null && c.enabled))
            {
                var mesh = collider.GetComponent<MeshFilter>().mesh;
                var triangles = mesh.triangles;
                for (int i = 0; i < triangles.Length / 3; i++)
                {
                    var y = Height(origin - collider.transform.position, mesh.vertices[triangles[3 * i]], mesh.vertices[triangles[3 * i + 1]], mesh.vertices[triangles[3 * i + 2]]) + collider.transform.position.y;
                    if (y <= origin.y && y > best)
                    {
                        best = y.Value;
                        hit = new RaycastHit { collider = collider, triangleIndex = i };
                    }
                }
            }
            return hit.collider != null;
        }

        // the height of triangle abc under point p, or null where p is not above it
        static float? Height(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            var d = (b.z - c.z) * (a.x - c.x) + (c.x - b.x) * (a.z - c.z);
            var u = ((b.z - c.z) * (p.x - c.x) + (c.x - b.x) * (p.z - c.z)) / d;
            var v = ((c.z - a.z) * (p.x - c.x) + (a.x - c.x) * (p.z - c.z)) / d;
            if (d == 0 || u < 0 || v < 0 || u + v > 1)
            {
                return null;
            }
            return u * a.y + v * b.y + (1 - u - v) * c.y;
        }
    }
}
