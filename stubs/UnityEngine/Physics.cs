// Stand-in for the Unity engine (not Unity's code): layers, bodies, sphere and box colliders, and
// a plain physics step, with only the members that the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        internal HashSet<Collider> touching = new HashSet<Collider>();
    }

    public class Collider : Component { }

    /// <summary>
    /// A box of size centered on its object, turned with the object's z rotation.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    /// <summary>
    /// A set of layers. The layers are numbered in ProjectSettings/TagManager.asset beside the
    /// assemblies, a line "number name" each.
    /// </summary>
    public struct LayerMask
    {
        private static Dictionary<string, int> layers;
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                    .Select(line => line.Split(' ', 2)).Where(parts => parts.Length == 2)
                    .ToDictionary(parts => parts[1].Trim(), parts => int.Parse(parts[0]));
            }
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public static class Physics
    {
        private const float Contact = 0.01f;
        private static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// The active colliders on the layers of the mask that reach within radius of position.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Active<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && (Nearest(c, position) - position).magnitude <= radius).ToArray();
        }

        private static List<T> Active<T>() where T : Component
        {
            return Loop.ActiveObjects().SelectMany(go => go.components.OfType<T>()).ToList();
        }

        private static Vector3 Nearest(Collider c, Vector3 p)
        {
            Vector3 center = c.transform.position;
            if (c is SphereCollider sphere)
            {
                Vector3 offset = p - center;
                return center + offset.normalized * Math.Min(sphere.radius, offset.magnitude);
            }
            Quaternion turn = c.transform.rotation;
            Vector3 local = Quaternion.Inverse(turn) * (p - center);
            return center + turn * Clamp(local, ((BoxCollider)c).size / 2);
        }

        private static Vector3 Clamp(Vector3 v, Vector3 half)
        {
            return new Vector3(Math.Clamp(v.x, -half.x, half.x), Math.Clamp(v.y, -half.y, half.y), Math.Clamp(v.z, -half.z, half.z));
        }

        private static Vector3 Free(Vector3 v, RigidbodyConstraints constraints)
        {
            return new Vector3((constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : v.x, v.y,
                (constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : v.z);
        }

        /// <summary>
        /// Moves each body by its velocity on the axes not frozen. A sphere that touches a box is
        /// pushed out of it and loses the part of its velocity that goes into the surface; when it
        /// starts to touch, the scripts of both get OnCollisionEnter.
        /// </summary>
        internal static void Step()
        {
            List<BoxCollider> boxes = Active<BoxCollider>();
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                body.velocity = Free(body.velocity + gravity * Time.deltaTime, body.constraints);
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                SphereCollider sphere = body.GetComponent<SphereCollider>();
                if (sphere == null)
                {
                    continue;
                }
                HashSet<Collider> touching = new HashSet<Collider>();
                foreach (BoxCollider box in boxes.Where(b => b.gameObject != body.gameObject))
                {
                    if (PushOut(body, sphere.radius, box))
                    {
                        touching.Add(box);
                    }
                }
                List<Collider> entered = touching.Where(box => !body.touching.Contains(box)).ToList();
                body.touching = touching;
                foreach (Collider box in entered)
                {
                    Enter(body.gameObject, box.gameObject);
                    Enter(box.gameObject, body.gameObject);
                }
            }
        }

        private static bool PushOut(Rigidbody body, float radius, BoxCollider box)
        {
            Quaternion turn = box.transform.rotation;
            Vector3 half = box.size / 2;
            Vector3 local = Quaternion.Inverse(turn) * (body.transform.position - box.transform.position);
            Vector3 outside = local - Clamp(local, half);
            float distance = outside.magnitude;
            Vector3 normal;
            float depth;
            if (distance > 1e-6f)
            {
                normal = outside / distance;
                depth = radius - distance;
            }
            else
            {
                // The center is inside: out through the nearer of the x and y faces.
                float dx = half.x - Math.Abs(local.x);
                float dy = half.y - Math.Abs(local.y);
                normal = dx < dy ? new Vector3(Math.Sign(local.x), 0, 0) : new Vector3(0, Math.Sign(local.y), 0);
                depth = radius + Math.Min(dx, dy);
            }
            if (depth < -Contact)
            {
                return false;
            }
            normal = turn * normal;
            if (depth > 0)
            {
                body.transform.position = body.transform.position + Free(normal * depth, body.constraints);
            }
            float into = Vector3.Dot(body.velocity, normal);
            if (into < 0)
            {
                body.velocity = body.velocity - normal * into;
            }
            return true;
        }

        private static void Enter(GameObject go, GameObject other)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                Loop.Call(behaviour, "OnCollisionEnter", new Collision(other));
            }
        }
    }
}
