// Stand-in for the Unity engine: physics components that hold what the scripts set. No simulation:
// Physics.Raycast hits nothing, a WheelCollider is grounded as the host says, contacts come from Host.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// AddTorque and Sleep do nothing here, so angularVelocity stays as set. In Unity, torque
        /// changes the body's spin on later physics steps, and Sleep puts the body to sleep.
        /// </summary>
        public void AddTorque(Vector3 torque) { }
        public void Sleep() { }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return enabled && go.activeInHierarchy && Hit(ray, ref hitInfo, maxDistance);
        }
        /// <summary>
        /// Only BoxCollider overrides this, so Collider.Raycast on any other collider here
        /// (CharacterController, WheelCollider or a plain Collider) returns false. Unity tests the
        /// ray against every collider's real shape.
        /// </summary>
        internal virtual bool Hit(Ray ray, ref RaycastHit hit, float maxDistance) => false;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        // Slab test in the box's local space; the hit is mapped back to world space.
        internal override bool Hit(Ray ray, ref RaycastHit hit, float maxDistance)
        {
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                if (a > b) { float s = a; a = b; b = s; }
                if (a > near) { near = a; axis = i; }
                far = Mathf.Min(far, b);
                if (near > far) return false;
            }
            if (far < 0) return false;
            float dist = Mathf.Max(near, 0f);
            if (dist > maxDistance) return false;
            Vector3 n = Vector3.zero;
            if (axis >= 0 && near >= 0) n[axis] = d[axis] > 0 ? -1f : 1f;
            hit.point = ray.GetPoint(dist);
            hit.normal = t.TransformDirection(n).normalized;
            hit.distance = dist;
            hit.collider = this;
            return true;
        }
    }
    public class CharacterController : Collider { }

    public struct WheelFrictionCurve { public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness; }
    public struct WheelHit
    {
        public Collider collider;
        public Vector3 point, forwardDir, sidewaysDir;
        public float forwardSlip, sidewaysSlip;
    }

    // Grounded unless the host says otherwise (Host.SetGrounded); reports no ground hit.
    public class WheelCollider : Collider
    {
        public Vector3 center;
        /// <summary>
        /// rpm is a plain writable field here and nothing updates it. In Unity it is read-only and
        /// the physics computes it from the wheel's spin.
        /// </summary>
        public float radius = 0.5f, suspensionDistance = 0.3f, mass = 20f, motorTorque, brakeTorque, steerAngle, rpm;
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { extremumSlip = 0.2f, extremumValue = 1f, asymptoteSlip = 0.5f, asymptoteValue = 0.75f, stiffness = 1f };
        public bool isGrounded { get; internal set; } = true;
        public bool GetGroundHit(out WheelHit hit) { hit = default(WheelHit); return false; }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        internal GameObject other;
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public GameObject gameObject => other;
        public Transform transform => other.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
