/*
 * Dims a scene object named "Sun" while the player is inside any trigger volume of this kind, and
 * restores it once every volume has been left. All areas share the static Sun reference, its
 * cached starting intensity and the list of occupied areas. Entering one area cancels the fades in
 * every area, and only the last exit fades the light back up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteriorArea : MonoBehaviour {
	/// <summary>
	/// Found by name on the first trigger event and kept for later ones; OriginalSunIntensity is
	/// read at that same moment.
	/// </summary>
	public static GameObject Sun = null;
	public static float OriginalSunIntensity = 0;
	static List<InteriorArea> insideAreas = new List<InteriorArea>();
	public float changeIntensityBy = 0.5f;
	float sunIntensityChangeSpeed = 0.5f;

	void Awake() {
		NotificationCentre.AddObserver(this, StaticGlobals.LevelComplete);
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
	}

	void OnTriggerEnter(Collider other) {
		if(Sun == null) {
			Sun = GameObject.Find("Sun");
			OriginalSunIntensity = Sun.light.intensity;
		}

		insideAreas.Add(this);
		// Every area's fade stops, so one left just before cannot keep lighting the sun.
		foreach(InteriorArea area in FindObjectsOfType<InteriorArea>()) area.StopAllCoroutines();
		StartCoroutine(FadeOutSun());
	}

	void OnSlinkiDeath() {
		StopAllCoroutines();
		// On death the full light comes back at once instead of fading, and every occupied area is
		// forgotten.
		if(Sun != null) Sun.light.intensity = OriginalSunIntensity;
		if(insideAreas.Count > 0) insideAreas.Clear();
	}

	void OnLevelComplete() {
		if(insideAreas.Count > 0) insideAreas.Clear();
	}

	void OnTriggerExit(Collider other) {
		insideAreas.Remove(this);
		if(Sun == null) {
			Sun = GameObject.Find("Sun");
			OriginalSunIntensity = Sun.light.intensity;
		}
		// This area's fade stops; light only fades back once no area still holds the player.
		StopAllCoroutines();
		if(insideAreas.Count == 0) {
			StartCoroutine(FadeInSun());
		}
	}

	IEnumerator FadeInSun() {
		while(Sun.light.intensity < InteriorArea.OriginalSunIntensity) {
			Sun.light.intensity += sunIntensityChangeSpeed * Time.deltaTime;
			yield return null;
		}
		Sun.light.intensity = InteriorArea.OriginalSunIntensity;
	}

	IEnumerator FadeOutSun() {
		// With intensity 1 and changeIntensityBy 0.5, the light drops 0.5 per second and stops at
		// 0.5 after about one second.
		while(Sun.light.intensity > InteriorArea.OriginalSunIntensity - changeIntensityBy) {
			Sun.light.intensity -= sunIntensityChangeSpeed * Time.deltaTime;
			yield return null;
		}
		Sun.light.intensity = InteriorArea.OriginalSunIntensity - changeIntensityBy;
	}

	public void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Collider colliderBounds = GetComponent<Collider>();
		Gizmos.DrawWireCube(colliderBounds.bounds.center, colliderBounds.bounds.extents * 2);
	}
}
