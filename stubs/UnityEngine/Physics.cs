// Stand-in for the Unity engine, not Unity itself: bodies, box-shaped colliders and a small physics
// step (gravity, forces, drag, push-out from solid colliders, enter and exit messages, raycasts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Acceleration and VelocityChange modes are absent here.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public float mass = 1f;
        public bool useGravity = true;
        public bool freezeRotation;

        /// <summary>
        /// Force is scaled by Time.deltaTime here, where Unity uses the fixed physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Force ? Time.deltaTime : 1f);
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        public Vector3 center => (min + max) / 2f;

        internal bool Touches(Bounds other, float margin)
        {
            for (int i = 0; i < 3; i++)
            {
                if (min[i] > other.max[i] + margin || other.min[i] > max[i] + margin) return false;
            }
            return true;
        }

        // Whether a ray from origin enters the box within distance.
        internal bool Hit(Vector3 origin, Vector3 direction, float distance)
        {
            float near = 0f, far = distance;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(direction[i]) < 1e-6f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                near = MathF.Max(near, MathF.Min(a, b));
                far = MathF.Min(far, MathF.Max(a, b));
            }
            // A ray that starts inside the box counts as a hit here, because near stays 0. Unity's
            // raycasts skip colliders that contain the origin.
            return near <= far;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 LocalCenter => default;
        internal virtual Vector3 LocalSize => Vector3.one;

        // The axis-aligned box around the transformed local box.
        public Bounds bounds
        {
            get
            {
                Bounds box = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
                for (int corner = 0; corner < 8; corner++)
                {
                    Vector3 offset = new Vector3((corner & 1) - 0.5f, (corner >> 1 & 1) - 0.5f, (corner >> 2 & 1) - 0.5f);
                    Vector3 point = transform.TransformPoint(LocalCenter + Vector3.Scale(offset, LocalSize));
                    box.min = Vector3.Min(box.min, point);
                    box.max = Vector3.Max(box.max, point);
                }
                return box;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// In this stub the capsule collides and reports contacts as this upright box, unlike
        /// Unity's rounded capsule, which can also lie along X or Z.
        /// </summary>
        internal override Vector3 LocalSize => new Vector3(2f * radius, height, 2f * radius);
    }

    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }

    public static class Physics
    {
        private static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Colliders().Any(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.bounds.Hit(origin, direction, maxDistance));

        private static List<Collider> Colliders() =>
            Engine.components.OfType<Collider>().Where(c => c.enabled && !c.Dead && c.gameObject.activeInHierarchy).ToList();

        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            List<Rigidbody> bodies = Engine.components.OfType<Rigidbody>().Where(b => !b.Dead && b.gameObject.activeInHierarchy).ToList();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in bodies)
            {
                if (body.useGravity)
                {
                    body.velocity += gravity * dt;
                }
                body.velocity *= MathF.Max(0f, 1f - body.drag * dt);
                body.transform.position += body.velocity * dt;

                List<Collider> own = colliders.Where(c => ReferenceEquals(c.gameObject, body.gameObject)).ToList();
                foreach (Collider solid in own.Where(c => !c.isTrigger))
                {
                    foreach (Collider other in colliders.Except(own).Where(c => !c.isTrigger))
                    {
                        PushOut(body, solid, other);
                    }
                }
                foreach (Collider collider in own)
                {
                    foreach (Collider other in colliders.Except(own).Where(c => collider.bounds.Touches(c.bounds, 0.01f)))
                    {
                        // When two bodies touch, both orders of the pair are stored, so each side
                        // gets its Enter and Exit messages twice; Unity sends one each.
                        touching.Add((collider, other));
                    }
                }
            }
            HashSet<(Collider, Collider)> previous = contacts;
            contacts = touching;
            foreach ((Collider own, Collider other) in touching.Except(previous))
            {
                Tell(own, other, "Enter");
            }
            foreach ((Collider own, Collider other) in previous.Except(touching))
            {
                Tell(own, other, "Exit");
            }
        }

        // Moves the body out of the other collider along the axis of least overlap.
        private static void PushOut(Rigidbody body, Collider solid, Collider other)
        {
            Bounds a = solid.bounds, b = other.bounds;
            int axis = 0;
            float least = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float overlap = MathF.Min(a.max[i], b.max[i]) - MathF.Max(a.min[i], b.min[i]);
                if (overlap <= 0f) return;
                if (overlap < least)
                {
                    least = overlap;
                    axis = i;
                }
            }
            Vector3 shift = default, velocity = body.velocity;
            shift[axis] = a.center[axis] < b.center[axis] ? -least : least;
            velocity[axis] = 0f;
            body.transform.position += shift;
            body.velocity = velocity;
        }

        private static void Tell(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Notify(a, b, trigger, phase);
            Notify(b, a, trigger, phase);
        }

        private static void Notify(Collider self, Collider other, bool trigger, string phase)
        {
            if (self.Dead || !self.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(script, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? other : new Collision(other));
            }
        }
    }
}
