// Stand-in for the Unity engine's physics: box colliders that do not turn, bodies moved by their
// forces, gravity and damping and pushed out of solid boxes, trigger messages, and ray and sphere
// queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public float linearDamping;
        public bool useGravity = true;
        internal Vector3 acceleration;

        public void AddForce(Vector3 force, ForceMode mode) => acceleration += force;
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        /// <summary>
        /// The box is centred on the object's position and its size counts as world units. Unity's
        /// BoxCollider also applies its center offset and the transform's scale.
        /// </summary>
        internal Vector3 min => transform.position - size / 2;
        internal Vector3 max => transform.position + size / 2;

        internal bool Overlaps(Collider other)
        {
            for (int i = 0; i < 3; i++)
                if (min[i] >= other.max[i] || max[i] <= other.min[i]) return false;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 normal;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static IEnumerable<Collider> InMask(int layerMask) =>
            Engine.All<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            direction = direction.normalized;
            foreach (Collider box in InMask(layerMask))
            {
                float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(direction[i]) < 1e-8f)
                    {
                        if (origin[i] < box.min[i] || origin[i] > box.max[i]) tNear = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (box.min[i] - origin[i]) / direction[i], t2 = (box.max[i] - origin[i]) / direction[i];
                    if (Math.Min(t1, t2) > tNear)
                    {
                        tNear = Math.Min(t1, t2);
                        axis = i;
                    }
                    tFar = Math.Min(tFar, Math.Max(t1, t2));
                }
                if (tNear > tFar || tNear < 0 || tNear > nearest) continue;
                nearest = tNear;
                float side = direction[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit
                {
                    transform = box.transform,
                    point = origin + direction * tNear,
                    normal = new Vector3(axis == 0 ? side : 0, axis == 1 ? side : 0, axis == 2 ? side : 0)
                };
            }
            return hitInfo.transform != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            InMask(layerMask).Any(box =>
            {
                Vector3 closest = new Vector3(Math.Clamp(position.x, box.min.x, box.max.x), Math.Clamp(position.y, box.min.y, box.max.y), Math.Clamp(position.z, box.min.z, box.max.z));
                return Vector3.Distance(closest, position) <= radius;
            });

        internal static void Reset() => touching.Clear();

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.All<Rigidbody>())
            {
                Vector3 velocity = body.linearVelocity + ((body.useGravity ? gravity : Vector3.zero) + body.acceleration) * dt;
                velocity = velocity / (1 + dt * body.linearDamping);
                body.acceleration = Vector3.zero;
                body.transform.position += velocity * dt;
                Collider own = body.GetComponent<Collider>();
                if (own == null)
                {
                    body.linearVelocity = velocity;
                    continue;
                }
                // Pushing a body out of a solid box sends no message, while Unity reports such
                // contacts through OnCollisionEnter.
                foreach (Collider solid in Engine.All<Collider>().Where(c => !c.isTrigger && c.gameObject != body.gameObject && c.Overlaps(own)))
                {
                    int axis = 0;
                    float push = float.PositiveInfinity;
                    for (int i = 0; i < 3; i++)
                    {
                        float up = solid.max[i] - own.min[i], down = own.max[i] - solid.min[i];
                        float shortest = up < down ? up : -down;
                        if (MathF.Abs(shortest) < MathF.Abs(push))
                        {
                            push = shortest;
                            axis = i;
                        }
                    }
                    Vector3 move = new Vector3(axis == 0 ? push : 0, axis == 1 ? push : 0, axis == 2 ? push : 0);
                    body.transform.position += move;
                    if (velocity[axis] * push < 0)
                        velocity = velocity - move.normalized * Vector3.Dot(velocity, move.normalized);
                }
                body.linearVelocity = velocity;
                foreach (Collider trigger in Engine.All<Collider>().Where(c => c.isTrigger && c.gameObject != body.gameObject))
                {
                    bool inside = trigger.Overlaps(own);
                    if (inside && touching.Add((own, trigger)))
                    {
                        Engine.Send(trigger.gameObject, "OnTriggerEnter", own);
                        Engine.Send(body.gameObject, "OnTriggerEnter", trigger);
                    }
                    else if (!inside)
                        touching.Remove((own, trigger));
                }
            }
        }
    }
}
