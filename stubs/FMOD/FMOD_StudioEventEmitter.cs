// Stand-in for FMOD Studio's event emitter component: one event instance (the private `evt` the game reads by reflection), made on Start or first use; nothing plays.
using FMOD.Studio;
using UnityEngine;

public class FMOD_StudioEventEmitter : MonoBehaviour
{
    EventInstance evt;
    EventInstance Event => evt ?? (evt = new EventInstance());

    void Start() => _ = Event;

    void OnDestroy()
    {
        evt?.stop(STOP_MODE.IMMEDIATE);
        evt?.release();
    }

    public void Play() => UnityUtil.ERRCHECK(Event.start());

    public void Stop()
    {
        if (evt != null) UnityUtil.ERRCHECK(evt.stop(STOP_MODE.ALLOWFADEOUT));
    }

    public ParameterInstance getParameter(string name)
    {
        UnityUtil.ERRCHECK(Event.getParameter(name, out var parameter));
        return parameter;
    }

    public PLAYBACK_STATE getPlaybackState()
    {
        var state = PLAYBACK_STATE.STOPPED;
        evt?.getPlaybackState(out state);
        return state;
    }
}
