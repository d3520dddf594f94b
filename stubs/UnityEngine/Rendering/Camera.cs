// Stand-in for UnityEngine's Camera and Screen: a perspective projection from the camera's transform for the
// world/screen/viewport conversions; the screen size is the host's.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        static Camera() => EngineHost.Resetting += all.Clear;

        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public int cullingMask = -1;
        float? fixedAspect;

        internal override void OnAdded() => all.Add(this);
        internal override void OnRemoved() => all.Remove(this);

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main => all.Find(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect { get => fixedAspect ?? (float)pixelWidth / pixelHeight; set => fixedAspect = value; }
        float TanHalfFov => (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Camera space: x right, y up, z the distance along the camera's forward.
        Vector3 ToCamera(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = ToCamera(position);
            float ty = TanHalfFov * p.z, tx = ty * aspect;
            return new Vector3(0.5f + 0.5f * p.x / tx, 0.5f + 0.5f * p.y / ty, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float ty = TanHalfFov * position.z, tx = ty * aspect;
            return transform.position + transform.rotation * new Vector3((2f * position.x - 1f) * tx, (2f * position.y - 1f) * ty, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        // From the point on the near plane, away from the camera.
        public Ray ViewportPointToRay(Vector3 position)
        {
            var start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(start, start - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));

        // Whether a world box reaches into the view volume: false when all its corners lie outside one plane.
        internal bool Sees(Bounds b)
        {
            float ty = TanHalfFov, tx = ty * aspect;
            var outside = new int[6];
            for (int i = 0; i < 8; i++)
            {
                var p = ToCamera(b.center + Vector3.Scale(b.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i >> 1 & 2) - 1)));
                if (p.z < nearClipPlane) outside[0]++;
                if (p.z > farClipPlane) outside[1]++;
                if (p.x < -p.z * tx) outside[2]++;
                if (p.x > p.z * tx) outside[3]++;
                if (p.y < -p.z * ty) outside[4]++;
                if (p.y > p.z * ty) outside[5]++;
            }
            return System.Array.IndexOf(outside, 8) < 0;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool showCursor { get; set; } = true;

        static Screen() => EngineHost.Resetting += () => { width = 1280; height = 720; showCursor = true; };

        // Host: the size of the game's screen (default 1280x720, again after EngineHost.Reset).
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }
}
