// Stand-in for UnityEngine's Rigidbody: forces change velocity; Physics.Step applies gravity and drag and moves the body.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag;
        public bool useGravity = true, isKinematic;
        Vector3 accel, angularAccel;  // Force/Acceleration modes, applied over the next step

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Force) accel += force / mass;
            else if (mode == ForceMode.Acceleration) accel += force;
            else if (mode == ForceMode.Impulse) velocity += force / mass;
            else velocity += force;
        }

        // Torque uses the mass as the moment of inertia, a plain approximation.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode.Force) angularAccel += torque / mass;
            else if (mode == ForceMode.Acceleration) angularAccel += torque;
            else if (mode == ForceMode.Impulse) angularVelocity += torque / mass;
            else angularVelocity += torque;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            // The torque arm runs from transform.position here; Unity measures it from the body's
            // centre of mass.
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) { accel = angularAccel = Vector3.zero; return; }
            velocity += (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            angularVelocity += angularAccel * dt;
            accel = angularAccel = Vector3.zero;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            // Non-trigger colliders of the body are swept as one box; a blocked axis loses its velocity.
            Bounds? box = null;
            foreach (var c in GetComponentsInChildren<Collider>())
                if (c.Live && !c.isTrigger) { var b = box ?? c.bounds; b.Encapsulate(c.bounds); box = b; }
            var hits = new List<Physics.Contact>();
            Vector3 moved = box.HasValue ? Physics.Sweep(transform, box.Value, velocity * dt, hits) : velocity * dt;
            foreach (var h in hits)
            {
                var v = velocity;
                for (int i = 0; i < 3; i++) if (h.normal[i] * v[i] < 0f) v[i] = 0f;
                velocity = v;
            }
            transform.position += moved;
            // Spin gets no drag here, unlike Unity, whose Rigidbody damps angular velocity by
            // angularDrag (0.05 by default).
            float w = angularVelocity.magnitude;
            if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
        }
    }
}
