// Stand-in for UnityEngine's AnimationCurve, Keyframe and WrapMode: Hermite curves between keys, using their tangents.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WrapMode also names the value 1 as Once, an alias of Clamp; this stub has only Clamp
    /// for it.
    /// </summary>
    public enum WrapMode { Default = 0, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        Keyframe[] k = new Keyframe[0];
        public WrapMode preWrapMode = WrapMode.ClampForever, postWrapMode = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => (Keyframe[])k.Clone();
            set { k = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); }
        }

        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 == t0 ? 0f : (v1 - v0) / (t1 - t0);
            return new AnimationCurve(new Keyframe(t0, v0, 0f, s), new Keyframe(t1, v1, s, 0f));
        }

        public float Evaluate(float t)
        {
            if (k.Length == 0) return 0f;
            float start = k[0].time, end = k[k.Length - 1].time, len = end - start;
            if (t < start || t > end)
            {
                WrapMode m = t < start ? preWrapMode : postWrapMode;
                if (len > 0f && m == WrapMode.Loop) t = start + Mathf.Repeat(t - start, len);
                else if (len > 0f && m == WrapMode.PingPong) t = start + Mathf.PingPong(t - start, len);
                else return t < start ? k[0].value : k[k.Length - 1].value;
            }
            int i = 1;
            while (i < k.Length - 1 && k[i].time < t) i++;
            Keyframe a = k[i - 1], b = k[Math.Min(i, k.Length - 1)];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return t < b.time ? a.value : b.value;
            float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }
}
