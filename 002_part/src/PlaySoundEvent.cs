/*
 * Forwards the PlayEvent and StopEvent messages, such as the ones MovingPlatform sends, to an FMOD
 * emitter.
 */
using UnityEngine;

public class PlaySoundEvent : MonoBehaviour {
	public FMOD_StudioEventEmitter sound;
	void PlayEvent() {
		sound.Play();
	}
	void StopEvent() {
		sound.Stop();
	}
}
