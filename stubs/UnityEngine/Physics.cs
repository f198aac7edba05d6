// The Unity engine stand-in: rigid bodies, sphere colliders and their contacts. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        private Vector3 force_;
        private Vector3 torque_;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force) => force_ = force_ + force;
        public void AddRelativeForce(Vector3 force) => AddForce(rotation * force);
        public void AddTorque(Vector3 torque) => torque_ = torque_ + torque;
        /// <summary>
        /// The rotation is set at once in this stub, while Unity's MoveRotation applies it during
        /// the next physics step.
        /// </summary>
        public void MoveRotation(Quaternion rotation) => this.rotation = rotation;

        // One physics step: forces act over dt, drag slows, then the body moves and turns.
        internal void Step(float dt)
        {
            velocity = (velocity + force_ * (dt / mass)) * System.MathF.Max(0, 1 - drag * dt);
            angularVelocity = angularVelocity + torque_ * (dt / mass);
            force_ = torque_ = Vector3.zero;
            transform.position += velocity * dt;
            transform.rotation = Quaternion.Euler(angularVelocity * (dt * Mathf.Rad2Deg)) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float worldRadius => radius * Mathf.Abs(transform.lossyScale.x);

        internal bool Touches(Vector3 point, float radius) => Vector3.Distance(transform.position, point) <= worldRadius + radius;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        private static HashSet<(SphereCollider, SphereCollider)> touching_ = new HashSet<(SphereCollider, SphereCollider)>();

        /// <summary>
        /// Only sphere colliders are tested here, unlike Unity, whose OverlapSphere returns
        /// overlapping colliders of any shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Host.Components<SphereCollider>().Where(c => c.Touches(position, radius)).ToArray();

        internal static void Reset() => touching_.Clear();

        // Moves the bodies, then tells both sides of every contact that began in this step.
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Host.Components<Rigidbody>())
                body.Step(dt);
            List<SphereCollider> colliders = Host.Components<SphereCollider>();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Count; ++i)
                for (int j = i + 1; j < colliders.Count; ++j)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (a.transform.root == b.transform.root || !a.Touches(b.transform.position, b.worldRadius))
                        continue;
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                        continue;
                    now.Add((a, b));
                    if (touching_.Contains((a, b)))
                        continue;
                    // Only Enter messages are sent here. Unity also sends Stay and Exit messages,
                    // and it sends OnCollisionEnter only when one side has a non-kinematic
                    // Rigidbody, which this pairing does not check.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Host.Send(a.gameObject, "OnTriggerEnter", b);
                        Host.Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Host.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Host.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            touching_ = now;
        }
    }
}
