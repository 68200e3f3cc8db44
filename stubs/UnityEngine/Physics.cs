// Stand-in for the Unity engine's physics (UnityEngine): Rigidbody, colliders and the fixed-step simulation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        // Force and Acceleration act over one fixed step; kinematic bodies ignore forces.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                // The velocity changes at once, unlike Unity, which applies Force and Acceleration
                // during the next physics step.
                case ForceMode.Force: velocity += force * Time.FixedStep / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.FixedStep; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
    }

    // Axis-aligned in world space: the object's rotation is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        const float ContactOffset = 0.001f;  // a sphere this close counts as touching
        static readonly Vector3 Gravity = new Vector3(0, -9.81f, 0);

        // Pairs (sphere, other) that touched in the last step.
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            contacts.Clear();
        }

        internal static void Step(float dt)
        {
            var bodies = Engine.Live<Rigidbody>().ToList();
            foreach (var b in bodies)
            {
                if (b.isKinematic) continue;
                if (b.useGravity) b.velocity += Gravity * dt;
                b.transform.position += b.velocity * dt;
            }

            var colliders = Engine.Live<Collider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var b in bodies)
            {
                var s = b.GetComponent<SphereCollider>();
                if (s == null) continue;
                foreach (var other in colliders)
                {
                    // Messages may switch off the sphere or the others while this runs.
                    if (!Live(s)) break;
                    if (other.gameObject == b.gameObject || !Live(other) || now.Contains((other, s))) continue;
                    bool trigger = s.isTrigger || other.isTrigger;
                    // Kinematic bodies only meet triggers.
                    if (!trigger && b.isKinematic) continue;
                    Vector3 normal;
                    float depth;
                    if (!Touch(s, other, out normal, out depth)) continue;

                    now.Add((s, other));
                    bool entered = !contacts.Contains((s, other)) && !contacts.Contains((other, s));
                    if (trigger)
                    {
                        // Only enter messages are sent: triggers never get OnTriggerStay or
                        // OnTriggerExit here, nor collisions OnCollisionExit, unlike Unity, which
                        // sends all of these.
                        if (entered) Notify("OnTriggerEnter", s, other);
                        continue;
                    }
                    if (depth > 0) b.transform.position += normal * depth;
                    float into = Vector3.Dot(b.velocity, normal);
                    // Only the part of the velocity going into the surface is removed and the rest
                    // is kept, so bodies neither bounce nor feel friction, unlike Unity's default
                    // physics material, which has friction.
                    if (into < 0) b.velocity -= normal * into;
                    Notify(entered ? "OnCollisionEnter" : "OnCollisionStay", s, other);
                }
            }
            contacts = now;
        }

        static bool Live(Collider c)
        {
            return c.enabled && c.gameObject.activeInHierarchy;
        }

        static void Notify(string message, Collider a, Collider b)
        {
            // The other Collider is passed even for collision messages, unlike Unity, which passes
            // a Collision object to OnCollisionEnter and OnCollisionStay.
            Engine.Send(a.gameObject, message, b);
            Engine.Send(b.gameObject, message, a);
        }

        static Vector3 LossyScale(Transform t)
        {
            var s = t.LossyScale;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }

        static Vector3 WorldCentre(Transform t, Vector3 center)
        {
            return t.position + Vector3.Scale(center, LossyScale(t));
        }

        static float WorldRadius(SphereCollider s)
        {
            var l = LossyScale(s.transform);
            return s.radius * Mathf.Max(l.x, Mathf.Max(l.y, l.z));
        }

        // Whether sphere s touches other; normal points from other towards s, depth is how far s must move out.
        static bool Touch(SphereCollider s, Collider other, out Vector3 normal, out float depth)
        {
            Vector3 c = WorldCentre(s.transform, s.center);
            float r = WorldRadius(s);
            normal = Vector3.up;
            depth = 0;
            var box = other as BoxCollider;
            var sphere = other as SphereCollider;
            if (box != null)
            {
                Vector3 half = Vector3.Scale(box.size, LossyScale(box.transform)) * 0.5f;
                Vector3 bc = WorldCentre(box.transform, box.center);
                Vector3 min = bc - half, max = bc + half;
                var closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
                Vector3 d = c - closest;
                float dist = d.magnitude;
                if (dist > r + ContactOffset) return false;
                if (dist > 1e-6f)
                {
                    normal = d / dist;
                    depth = r - dist;
                    return true;
                }
                // The centre is inside the box: leave through the nearest face.
                float[] gaps = { c.x - min.x, max.x - c.x, c.y - min.y, max.y - c.y, c.z - min.z, max.z - c.z };
                Vector3[] dirs = { Vector3.left, Vector3.right, Vector3.down, Vector3.up, -Vector3.forward, Vector3.forward };
                int best = 0;
                for (int i = 1; i < 6; i++) if (gaps[i] < gaps[best]) best = i;
                normal = dirs[best];
                depth = gaps[best] + r;
                return true;
            }
            if (sphere != null)
            {
                Vector3 d = c - WorldCentre(sphere.transform, sphere.center);
                float dist = d.magnitude, reach = r + WorldRadius(sphere);
                if (dist > reach + ContactOffset) return false;
                if (dist > 1e-6f) normal = d / dist;
                depth = reach - dist;
                return true;
            }
            return false;
        }
    }
}
