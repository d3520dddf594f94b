// Stand-in for FMOD Studio's low-level event API: event instances keep playback state, pitch, volume, pause and parameters; nothing plays.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_INVALID_HANDLE, ERR_INVALID_PARAM }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }
    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED }

    public class EventInstance
    {
        bool released, paused;
        float pitch = 1f, volume = 1f;
        PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        // Parameters exist once set by name; index order is creation order.
        readonly List<string> names = new List<string>();
        readonly List<float> values = new List<float>();

        RESULT Result => released ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        RESULT Set(System.Action set) { if (!released) set(); return Result; }

        public bool isValid() => !released;
        public RESULT start() => Set(() => state = PLAYBACK_STATE.PLAYING);
        /// <summary>
        /// The mode is ignored and the state drops straight to STOPPED, whereas real FMOD with
        /// ALLOWFADEOUT reports STOPPING until the fade ends.
        /// </summary>
        public RESULT stop(STOP_MODE mode) => Set(() => state = PLAYBACK_STATE.STOPPED);
        public RESULT release() { var r = Result; released = true; state = PLAYBACK_STATE.STOPPED; return r; }
        public RESULT getPlaybackState(out PLAYBACK_STATE state) { state = this.state; return Result; }
        public RESULT getPitch(out float pitch) { pitch = this.pitch; return Result; }
        public RESULT setPitch(float pitch) => Set(() => this.pitch = pitch);
        public RESULT setVolume(float volume) => Set(() => this.volume = volume);
        public RESULT setPaused(bool paused) => Set(() => this.paused = paused);
        public RESULT getParameterCount(out int count) { count = names.Count; return Result; }

        public RESULT setParameterValueByIndex(int index, float value)
        {
            if (index < 0 || index >= values.Count) return released ? RESULT.ERR_INVALID_HANDLE : RESULT.ERR_INVALID_PARAM;
            return Set(() => values[index] = value);
        }

        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            // Any name yields a parameter here, stored on first setValue and read as 0 until then;
            // FMOD returns an error for a name the event lacks.
            instance = released ? null : new ParameterInstance(this, name);
            return Result;
        }

        internal RESULT SetParameter(string name, float value) => Set(() =>
        {
            int i = names.IndexOf(name);
            if (i >= 0) values[i] = value;
            else { names.Add(name); values.Add(value); }
        });

        internal RESULT GetParameter(string name, out float value)
        {
            int i = names.IndexOf(name);
            value = i >= 0 ? values[i] : 0f;
            return Result;
        }
    }

    public class ParameterInstance
    {
        readonly EventInstance evt;
        readonly string name;
        internal ParameterInstance(EventInstance evt, string name) { this.evt = evt; this.name = name; }
        public RESULT setValue(float value) => evt.SetParameter(name, value);
        public RESULT getValue(out float value) => evt.GetParameter(name, out value);
    }

    public static class UnityUtil
    {
        public static void ERRCHECK(RESULT result)
        {
            if (result != RESULT.OK) Debug.LogError("FMOD error: " + result);
        }
    }
}
