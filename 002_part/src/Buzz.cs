/*
 * Ties an FMOD event emitter to this component's enabled state: it plays on enable and stops on
 * disable.
 */
using UnityEngine;


[RequireComponent(typeof(FMOD_StudioEventEmitter))]
public class Buzz : MonoBehaviour
{
    public FMOD_StudioEventEmitter buzz;

    private void OnEnable()
    {
        buzz.Play();
    }

    private void OnDisable()
    {
        buzz.Stop();
    }
}
