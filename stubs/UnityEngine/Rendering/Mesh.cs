// Stand-in for UnityEngine's Mesh and MeshFilter: vertex data and bounds are kept; nothing is drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Bounds bounds;

        // Setting the vertices recalculates the bounds, as in Unity.
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }

        public void RecalculateBounds()
        {
            bounds = verts.Length == 0 ? default : new Bounds(verts[0], Vector3.zero);
            foreach (var v in verts) bounds.Encapsulate(v);
        }

        public void Clear()
        {
            verts = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0];
            bounds = default;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
