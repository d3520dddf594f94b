// Stand-in for UnityEngine's Physics and RaycastHit: raycasts, box sweeps and trigger messages on axis-aligned bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        const int DefaultLayers = ~(1 << 2);  // all but "Ignore Raycast"
        const float Eps = 1e-3f;  // overlap below this on a side axis is a touch, not a block
        static readonly int[] UpFirst = { 1, 0, 2 }, DownLast = { 0, 2, 1 };
        static readonly Dictionary<long, (Collider a, Collider b)> pairs = new Dictionary<long, (Collider, Collider)>();

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static Physics() => EngineHost.Resetting += () => { pairs.Clear(); gravity = new Vector3(0f, -9.81f, 0f); };

        internal struct Contact { public Collider collider; public Vector3 normal; }

        // Raycasts skip triggers and colliders the origin is inside (as Unity documents); the nearest hit wins.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.Live || c.isTrigger || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (d[i] == 0f) { miss = origin[i] < lo[i] || origin[i] > hi[i]; continue; }
                    float t1 = (lo[i] - origin[i]) / d[i], t2 = (hi[i] - origin[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; axis = i; }
                    far = Mathf.Min(far, t2);
                }
                if (miss || axis < 0 || near > far || near < 0f || near > maxDistance) continue;
                var n = Vector3.zero;
                n[axis] = -Mathf.Sign(d[axis]);
                hitInfo = new RaycastHit { point = origin + d * near, normal = n, collider = c };
                maxDistance = near;
                found = true;
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // Moves box by motion one axis at a time (up first, then x and z, down last) against the solid colliders
        // outside self's hierarchy; returns the displacement made and adds a contact per blocked axis.
        // A solid whose near face is past the box's middle is left alone; one short of it pushes the box back out.
        // Moving down, a ledge whose top is no more than step above the box's bottom doesn't block x or z: the down
        // pass lifts the box onto it.
        internal static Vector3 Sweep(Transform self, Bounds box, Vector3 motion, List<Contact> hits, float step = 0f)
        {
            var solids = new List<(Collider c, Vector3 lo, Vector3 hi)>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.Live && !c.isTrigger && !c.Under(self)) { var b = c.bounds; solids.Add((c, b.min, b.max)); }
            Vector3 lo = box.min, hi = box.max, done = Vector3.zero;
            foreach (int a in motion.y > 0f ? UpFirst : DownLast)
            {
                float d = motion[a];
                if (d == 0f) continue;
                float sgn = Mathf.Sign(d), best = Mathf.Abs(d), mid = (lo[a] + hi[a]) * 0.5f;
                int hit = -1;
                for (int i = 0; i < solids.Count; i++)
                {
                    var (_, slo, shi) = solids[i];
                    bool across = true;
                    for (int k = 0; k < 3; k++)
                        if (k != a && !(slo[k] < hi[k] - Eps && shi[k] > lo[k] + Eps)) across = false;
                    if (!across || (sgn > 0f ? slo[a] < mid : shi[a] > mid)) continue;
                    if (a != 1 && motion.y < 0f && shi.y <= lo.y + step) continue;
                    float dist = sgn > 0f ? slo[a] - hi[a] : lo[a] - shi[a];
                    if (dist < best || hit < 0 && dist <= best) { best = dist; hit = i; }
                }
                lo[a] += sgn * best; hi[a] += sgn * best; done[a] += sgn * best;
                if (hit < 0) continue;
                var n = Vector3.zero;
                n[a] = -sgn;
                hits.Add(new Contact { collider = solids[hit].c, normal = n });
            }
            return done;
        }

        // Once per frame after FixedUpdate: rigidbodies move, then trigger pairs get Enter/Stay/Exit. A pair counts
        // when one collider is a trigger, they overlap, and at least one is moved by a Rigidbody or CharacterController
        // on itself or a parent (not the same one for both).
        internal static void Step()
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) if (rb) rb.Integrate(Time.deltaTime);
            var cols = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.Live) cols.Add(c);
            int count = cols.Count;
            var boxes = new Bounds[count];
            var bodies = new GameObject[count];
            for (int i = 0; i < count; i++) { boxes[i] = cols[i].bounds; bodies[i] = cols[i].Body; }
            var now = new Dictionary<long, (Collider a, Collider b)>();
            for (int i = 0; i < count; i++)
                for (int j = i + 1; j < count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger || bodies[i] == bodies[j] || !boxes[i].Intersects(boxes[j])) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) (a, b) = (b, a);
                    now[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = (a, b);
                }
            foreach (var kv in now) Send(pairs.ContainsKey(kv.Key) ? "OnTriggerStay" : "OnTriggerEnter", kv.Value.a, kv.Value.b);
            foreach (var kv in pairs) if (!now.ContainsKey(kv.Key)) Send("OnTriggerExit", kv.Value.a, kv.Value.b);
            pairs.Clear();
            foreach (var kv in now) if (kv.Value.a.Live && kv.Value.b.Live) pairs.Add(kv.Key, kv.Value);
        }

        // A collider disabled, deactivated or destroyed meanwhile gets no more messages (no Exit either, as in Unity 4).
        static void Send(string message, Collider a, Collider b) { Tell(message, a, b); Tell(message, b, a); }

        static void Tell(string message, Collider to, Collider other)
        {
            if (!to.Live || !other.Live) return;
            to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var rb = to.attachedRigidbody;
            if (rb && rb.gameObject != to.gameObject && to.Live && other.Live)
                rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
