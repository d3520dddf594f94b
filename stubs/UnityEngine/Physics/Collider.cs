// Stand-in for UnityEngine's Collider and BoxCollider: world axis-aligned bounds used by the stand-in's physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;

        public Bounds bounds => WorldBounds();
        internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
        internal bool Live => this && enabled && gameObject.activeInHierarchy;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r && r) return r;
                return null;
            }
        }

        // The GameObject whose Rigidbody or CharacterController moves this collider (null for static colliders).
        internal GameObject Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() || t.GetComponent<CharacterController>()) return t.gameObject;
                return null;
            }
        }

        // True when this collider sits on root or one of its descendants.
        internal bool Under(Transform root)
        {
            for (var t = transform; t != null; t = t.parent) if (t == root) return true;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        // The AABB of the transformed box: the world half-axes' absolute components summed.
        internal override Bounds WorldBounds()
        {
            var t = transform;
            Vector3 c = t.TransformPoint(center), e = size * 0.5f, ext = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                var local = center; local[i] += e[i];
                var a = t.TransformPoint(local) - c;
                ext += new Vector3(Mathf.Abs(a.x), Mathf.Abs(a.y), Mathf.Abs(a.z));
            }
            return new Bounds(c, ext * 2f);
        }
    }
}
