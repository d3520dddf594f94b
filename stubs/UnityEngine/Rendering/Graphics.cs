// Stand-in for UnityEngine's Gizmos and Graphics: drawing does nothing; Graphics.Step is the engine's per-frame
// render pass without pixels (renderer visibility messages and OnRenderObject).
using System.Linq;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer,
            Camera camera, int submeshIndex, MaterialPropertyBlock properties) { }

        // Engine side, once a frame after LateUpdate: a renderer is visible while it is enabled, on an active object and
        // its bounds reach into the view of an enabled camera whose cullingMask has its layer; its object gets
        // OnBecameVisible / OnBecameInvisible when that changes. Then every enabled behaviour gets OnRenderObject once
        // per enabled camera.
        internal static void Step()
        {
            var cameras = Camera.all.Where(c => c && c.isActiveAndEnabled).ToList();
            foreach (var r in Renderer.all.ToList())
            {
                if (!r) continue;
                bool seen = r.enabled && r.gameObject.activeInHierarchy &&
                    cameras.Any(c => (c.cullingMask & 1 << r.gameObject.layer) != 0 && c.Sees(r.bounds));
                if (seen == r.isVisible) continue;
                r.isVisible = seen;
                r.gameObject.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var _ in cameras)
                foreach (var mb in behaviours)
                    if (mb && mb.isActiveAndEnabled && Messages.Has(mb, "OnRenderObject")) Messages.Call(mb, "OnRenderObject");
        }
    }
}
