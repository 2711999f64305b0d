// A stand-in for the Unity engine's physics: bodies move by their velocities, and sphere colliders
// report their overlaps. No gravity, no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    /// A body of mass 1.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z));
        }

        public void AddTorque(float x, float y, float z)
        {
            angularVelocity += new Vector3(x, y, z) * Time.deltaTime;
        }
    }

    /// A sphere around its transform's position.
    public class Collider : Component
    {
        /// <summary>
        /// Unity's base Collider has no radius; this stub makes every collider a sphere, as
        /// SphereCollider is in Unity.
        /// </summary>
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                Vector3 turn = body.angularVelocity * (Mathf.Rad2Deg * dt);
                body.transform.position += body.velocity * dt;
                body.transform.rotation = Quaternion.Euler(turn) * body.transform.rotation;
            }

            List<Collider> colliders = Live<Collider>();
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two active colliders are tested here, while Unity sends contact messages
                    // only when at least one of the pair has a Rigidbody.
                    if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        overlapping.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in overlapping)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    if (!touching.Contains((a, b)))
                    {
                        Tell(a, b, "OnTriggerEnter", b);
                        Tell(b, a, "OnTriggerEnter", a);
                    }
                }
                else
                {
                    // Solid overlaps send only OnCollisionStay each step; Unity also sends
                    // OnCollisionEnter and OnCollisionExit.
                    Tell(a, b, "OnCollisionStay", new Collision { gameObject = b.gameObject });
                    Tell(b, a, "OnCollisionStay", new Collision { gameObject = a.gameObject });
                }
            }
            foreach ((Collider a, Collider b) in touching.Where(pair => !overlapping.Contains(pair)))
            {
                if (colliders.Contains(a) && colliders.Contains(b))
                {
                    Tell(a, b, "OnTriggerExit", b);
                    Tell(b, a, "OnTriggerExit", a);
                }
            }
            touching = new HashSet<(Collider, Collider)>(overlapping.Where(pair => pair.Item1.isTrigger || pair.Item2.isTrigger));
        }

        static List<T> Live<T>() where T : Component =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// Sends the message to the scripts of one object while both are still in the scene.
        static void Tell(Collider to, Collider other, string message, object arg)
        {
            if (to.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
            {
                to.gameObject.Scripts().ForEach(s => s.Call(message, arg));
            }
        }
    }
}
