// Stand-in for UnityEngine's Gradient and its keys: colors and alphas blended linearly between keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        /// <summary>
        /// Nothing in this stub replaces these keys, so every Evaluate gives opaque white; Unity's
        /// Gradient lets SetKeys, colorKeys and alphaKeys change them.
        /// </summary>
        GradientColorKey[] ck = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] ak = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float t)
        {
            Color c = Color.white;
            if (ck.Length > 0)
            {
                int i = Upper(ck.Length, j => ck[j].time, t);
                GradientColorKey a = ck[Math.Max(i - 1, 0)], b = ck[Math.Min(i, ck.Length - 1)];
                c = Color.Lerp(a.color, b.color, b.time > a.time ? (t - a.time) / (b.time - a.time) : 0f);
            }
            if (ak.Length > 0)
            {
                int i = Upper(ak.Length, j => ak[j].time, t);
                GradientAlphaKey a = ak[Math.Max(i - 1, 0)], b = ak[Math.Min(i, ak.Length - 1)];
                c.a = Mathf.Lerp(a.alpha, b.alpha, b.time > a.time ? (t - a.time) / (b.time - a.time) : 0f);
            }
            return c;
        }

        // Index of the first key later than t (n if none).
        static int Upper(int n, Func<int, float> time, float t)
        {
            int i = 0;
            while (i < n && time(i) <= t) i++;
            return i;
        }
    }
}
