// A stand-in for the Unity engine, not Unity: bodies keep their velocities and forces change them
// by Unity's rules, but nothing moves them and nothing detects contacts; the host sends the
// contact messages. Raycast and CheckSphere test the active BoxColliders' world boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5 }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        public float maxAngularVelocity = 7f;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        // Force mode spreads the force over one fixed step; the off-centre part spins the body
        // about its position, with a unit inertia.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            velocity += force / mass * Time.fixedDeltaTime;
            AddSpin(Vector3.Cross(position - this.position, force) * Time.fixedDeltaTime);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            var worldTorque = transform.rotation * torque;
            // Force mode divides by the mass here, whereas Unity divides torque by the body's
            // inertia tensor.
            AddSpin((mode == ForceMode.Acceleration ? worldTorque : worldTorque / mass) * Time.fixedDeltaTime);
        }

        void AddSpin(Vector3 change)
        {
            angularVelocity += change;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Bounds bounds => WorldBox(transform, center, size);

        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 min = Vector3.one * float.MaxValue, max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1));
                var world = t.TransformPoint(corner);
                min = Vector3.Min(min, world);
                max = Vector3.Max(max, world);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }
    }

    public sealed class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            direction = direction.normalized;
            foreach (var box in Boxes(layerMask))
            {
                var b = box.bounds;
                // Because near starts at 0, a ray that begins inside a box hits it at distance 0,
                // whereas Unity's Raycast does not report a collider that contains the origin.
                float near = 0f, far = maxDistance;
                if (!Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far) ||
                    !Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far) ||
                    !Slab(origin.z, direction.z, b.min.z, b.max.z, ref near, ref far)) continue;
                if (near < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = near, point = origin + direction * near, collider = box };
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-8f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Boxes(layerMask).Any(box =>
            {
                var b = box.bounds;
                var closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
                return (closest - position).sqrMagnitude <= radius * radius;
            });

        static System.Collections.Generic.IEnumerable<BoxCollider> Boxes(int layerMask) =>
            Host.Find<BoxCollider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
    }
}
