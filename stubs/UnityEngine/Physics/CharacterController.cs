// Stand-in for UnityEngine's CharacterController: an upright capsule (as its AABB) moved by Move, stopped by solid colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2f, radius = 0.5f, slopeLimit = 45f, stepOffset = 0.3f;
        public CollisionFlags collisionFlags { get; private set; }
        public bool isGrounded => (collisionFlags & CollisionFlags.Below) != 0;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)), h = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f, r);
            return new Bounds(transform.TransformPoint(center), new Vector3(r, h, r) * 2f);
        }

        // Sweeps the box up first, then x and z, then down (as Unity splits a move), stopping at solid colliders
        // outside this object's own hierarchy and climbing ledges up to stepOffset high; then reports each blocking
        // collider through OnControllerColliderHit.
        public CollisionFlags Move(Vector3 motion)
        {
            collisionFlags = CollisionFlags.None;
            if (!Live) return collisionFlags;
            var hits = new List<Physics.Contact>();
            Vector3 moved = Physics.Sweep(transform, bounds, motion, hits, stepOffset);
            transform.position += moved;
            foreach (var h in hits)
                collisionFlags |= h.normal.y > 0f ? CollisionFlags.Below : h.normal.y < 0f ? CollisionFlags.Above : CollisionFlags.Sides;
            foreach (var h in hits)
            {
                if (!this || !h.collider) break;
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit {
                    collider = h.collider, normal = h.normal, moveDirection = motion.normalized
                }, SendMessageOptions.DontRequireReceiver);
            }
            return collisionFlags;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 normal, moveDirection;
        public GameObject gameObject => collider.gameObject;
    }
}
