// Stand-in for UnityEngine's Animator: parameters by name or hash and the state Play last set; no clip plays
// (the host sends animation events by name). Triggers stay set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>(); // bools and triggers
        readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();

        public static int StringToHash(string name) => Shader.PropertyToID(name);

        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => ints.TryGetValue(id, out var v) ? v : 0;
        public void SetInteger(string name, int value) => ints[StringToHash(name)] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public void SetTrigger(string name) => SetBool(name, true);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            states[Mathf.Max(layer, 0)] = new AnimatorStateInfo(StringToHash(stateName), float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => states.TryGetValue(layerIndex, out var s) ? s : default;
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(int nameHash, float normalizedTime) { this.nameHash = nameHash; this.normalizedTime = normalizedTime; }
        public int nameHash { get; }
        public float normalizedTime { get; } // as Play gave it; it does not advance
        // The state's name, with or without its "Layer." prefix.
        public bool IsName(string name) =>
            Animator.StringToHash(name) == nameHash || Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == nameHash;
    }
}
