// Stand-in for UnityEngine's Renderer, MeshRenderer and LineRenderer: materials (per-renderer copies on `material`),
// world bounds and visibility to the cameras; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        internal static readonly List<Renderer> all = new List<Renderer>();
        static Renderer() => EngineHost.Resetting += all.Clear;

        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        // Set each frame by Graphics.Step from the enabled cameras.
        public bool isVisible { get; internal set; }

        internal override void OnAdded() { isVisible = false; all.Add(this); }
        internal override void OnRemoved() => all.Remove(this);

        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set => mats = With(0, value); }
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
        // Reading `material` first replaces the shared material(s) by this renderer's own copy, as Unity does.
        public Material material { get { Own(0); return sharedMaterial; } set => sharedMaterial = value; }

        void Own(int i)
        {
            var m = i < mats.Length ? mats[i] : null;
            if (m == null || ReferenceEquals(m.owner, this)) return;
            mats = With(i, new Material(m) { name = m.name + " (Instance)", owner = this });
        }

        Material[] With(int i, Material m)
        {
            var copy = new Material[Math.Max(mats.Length, i + 1)];
            mats.CopyTo(copy, 0);
            copy[i] = m;
            return copy;
        }

        // The world box around the MeshFilter's mesh bounds (a unit cube without one) under this transform.
        public Bounds bounds
        {
            get
            {
                var mesh = GetComponent<MeshFilter>()?.sharedMesh;
                var local = mesh ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                var t = transform;
                var b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i >> 1 & 2) - 1))));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = { Vector3.zero, Vector3.forward };
        public float startWidth { get; private set; } = 1f;
        public float endWidth { get; private set; } = 1f;

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }
}
