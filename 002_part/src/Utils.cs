using System;
using System.Collections;
using UnityEngine;

public static class Utils {
	/// <summary>
	/// Fire-and-forget sound event at a position. An empty path (an unset inspector field) plays nothing.
	/// </summary>
	public static void PlayOneShotSound(string eventPath, Vector3 position) {
		if (string.IsNullOrEmpty(eventPath)) return;
		FMOD_StudioSystem.PlayOneShot(eventPath, position);
	}

	/// <summary>
	/// Coroutine calling action with the elapsed fraction of duration (scaled time), once a frame from 0,
	/// and finally with exactly 1.
	/// </summary>
	public static IEnumerator InterpolateAction(Action<float> action, float duration) {
		for (float t = 0f; t < duration; t += Time.deltaTime) {
			action(t / duration);
			yield return null;
		}
		action(1f);
	}

	/// <summary>
	/// The root of the transform's hierarchy (the transform itself if it has no parent).
	/// </summary>
	public static Transform GetUpmostParent(Transform t) {
		return t.root;
	}
}
