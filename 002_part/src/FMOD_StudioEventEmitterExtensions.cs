/*
 * Extension methods that read the emitter's non-public instance field evt by reflection, cast it
 * to an EventInstance and pass pitch, volume, pause, parameter and stop requests through to it.
 * Every method except Stop first checks that the instance is non-null and valid. Until the emitter
 * has one, getters return zero and setters do nothing.
 */
using UnityEngine;
using FMOD.Studio;
using System.Reflection;

/// <summary>
/// Adds functionality to FMOD's event emmitter
/// </summary>
public static class FMOD_StudioEventEmitterExtensions
{
    /// <summary>
    /// Instance plus NonPublic is needed to find a private instance field; each call looks the
    /// field up again.
    /// </summary>
    static BindingFlags nonPublicAndInstance = BindingFlags.Instance | BindingFlags.NonPublic;
    public static float getPitch(this FMOD_StudioEventEmitter emmiter)
    {
        float value = 0;
        // If no field named evt exists, GetField returns null and GetValue throws; a value of
        // another type makes the as cast yield null.
        var evt = emmiter.GetType().GetField("evt", nonPublicAndInstance).GetValue(emmiter) as EventInstance;
        if (evt != null && evt.isValid())
        {
            evt.getPitch(out value);
        }
        return value;
    }

    public static void setPitch(this FMOD_StudioEventEmitter emmiter, float pitch)
    {
        var evt = emmiter.GetType().GetField("evt", nonPublicAndInstance).GetValue(emmiter) as EventInstance;
        if (evt != null && evt.isValid())
        {
            evt.setPitch(pitch);
        }
    }

    public static void setVolume(this FMOD_StudioEventEmitter emmiter, float volume)
    {
        var evt = emmiter.GetType().GetField("evt", nonPublicAndInstance).GetValue(emmiter) as EventInstance;
        if (evt != null && evt.isValid())
        {
            evt.setVolume(volume);
        }
    }

    public static void setPaused(this FMOD_StudioEventEmitter emmiter, bool pause)
    {
        var evt = emmiter.GetType().GetField("evt", nonPublicAndInstance).GetValue(emmiter) as EventInstance;
        if (evt != null && evt.isValid())
        {
            evt.setPaused(pause);
        }
    }

    public static int getParameterCount(this FMOD_StudioEventEmitter emmiter)
    {
        int value = 0;
        var evt = emmiter.GetType().GetField("evt", nonPublicAndInstance).GetValue(emmiter) as EventInstance;
        if (evt != null && evt.isValid())
        {
            evt.getParameterCount(out value);
        }
        return value;
    }

    public static void setParameterValueByIndex(this FMOD_StudioEventEmitter emmiter, int index, float value)
    {
        var evt = emmiter.GetType().GetField("evt", nonPublicAndInstance).GetValue(emmiter) as EventInstance;
        if (evt != null && evt.isValid())
        {
            evt.setParameterValueByIndex(index, value);
        }
    }


    /// <summary>
    /// Checks only for null, not isValid, and passes the stop result to ERRCHECK.
    /// </summary>
    public static void Stop(this FMOD_StudioEventEmitter emmiter, FMOD.Studio.STOP_MODE stopMode)
    {
        var evt = emmiter.GetType().GetField("evt", nonPublicAndInstance).GetValue(emmiter) as EventInstance;
        if (evt != null)
        {
            FMOD.Studio.UnityUtil.ERRCHECK(evt.stop(stopMode));
        }
    }
}
