/*
 * Fires a one-time beam on the first Hurt. The HealthSystem is turned off, and YamatoCannon shows
 * charge particles for 4 seconds, then shakes the camera and shows the beam. It activates test
 * with this object 1.5 seconds later and hides the beam after another 1.5.
 */
using UnityEngine;
using System.Collections;

public class WaveMotionWeapon : MonoBehaviour {

	public GameObject chargeParticles;
	public GameObject beam;
	public IActivated test;
	public AnimationCurve decay;

	bool activatedOnce = false;

	// Use this for initialization
	void Start () {
		chargeParticles.SetActive (false);
		beam.SetActive (false);
	}
	
	public void Hurt(DamageData whatHit) {
		if (!activatedOnce) {
			activatedOnce = true;
			GetComponent<HealthSystem> ().enabled = false;
			StartCoroutine (YamatoCannon ());
		}
	}

	IEnumerator YamatoCannon() {
		chargeParticles.SetActive (true);
		yield return new WaitForSeconds (4.0f);
		StaticGlobals.GameplayCamera.Shake (3, decay, 0.25f, 32);
		beam.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		test.Activate (gameObject);
		yield return new WaitForSeconds (1.5f);
		beam.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
