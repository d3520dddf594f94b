// Stand-in for UnityEngine's legacy Animation, AnimationState and AnimationClip: clips (name and length set by the
// host) are recorded as playing from the scaled time Play was called; a clip that doesn't loop stops once its length
// has passed. Nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        // A copy gets its own states, not playing.
        internal override void OnAdded() =>
            states = states.ConvertAll(s => new AnimationState(s.clip, s.name) { wrapMode = s.wrapMode, speed = s.speed, weight = s.weight });

        public AnimationState this[string name] => states.Find(s => s.name == name);
        public bool IsPlaying(string name) => this[name]?.enabled == true;
        public AnimationClip GetClip(string name) => this[name]?.clip;

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName) { wrapMode = wrapMode });
        }

        // The default clip, added as a state if it isn't one yet.
        public bool Play()
        {
            if (!clip) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        // Stops the others; a state already playing goes on without rewinding, as in Unity.
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var s in states) if (s != state) s.Stop();
            if (!state.enabled) state.Start();
            return true;
        }

    }

    public class AnimationState
    {
        float timeAt, startedAt, rate = 1f;
        bool on;

        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

        public string name { get; set; }
        public AnimationClip clip { get; }
        public WrapMode wrapMode { get; set; }
        public float weight { get; set; } = 1f;
        public float length => clip ? clip.length : 0f;

        float Raw => on ? timeAt + (Time.time - startedAt) * rate : timeAt;
        bool Ended => wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever &&
                      (rate < 0f ? Raw <= 0f : Raw >= length);

        public float time { get => Raw; set { timeAt = value; startedAt = Time.time; } }
        public float speed { get => rate; set { time = Raw; rate = value; } }
        public bool enabled { get => on && !Ended; set { time = Raw; on = value; } }

        internal void Start() { on = true; time = 0f; }
        internal void Stop() { on = false; timeAt = 0f; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } // host: the clip's length in seconds
    }
}
