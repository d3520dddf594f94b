/*
 * Plays a running animation and sound, then a stop trigger and a delayed idle sound; mute skips
 * every sound call.
 */
using UnityEngine;
using System;

public class RunningBeartoiseController : MonoBehaviour {
	public bool mute;
	public FMOD_StudioEventEmitter run;
	public FMOD_StudioEventEmitter idle;
	
	// Use this for initialization
	void Start () {
		// A random start time and a ±0.2 pitch offset keep copies out of sync.
		GetComponent<Animator>().Play("Run", 0, UnityEngine.Random.value);
		if (!mute) {
			float pitch = run.getPitch();
			run.setPitch(pitch + UnityEngine.Random.value * 0.4f - 0.2f);
			run.Play();
		}
	}
	
	void Stop() {
		GetComponent<Animator>().SetTrigger("stop");
		if (!mute) {
			run.Stop();
			Invoke("Idle", UnityEngine.Random.value*4f);
		}
	}
	
	public void CleanUp()
	{
		if (!mute){
			run.Stop();
			idle.Stop();
		}
	}
	
	void Idle() {
		if (!mute) {
			idle.Play();
		}
	}
}
