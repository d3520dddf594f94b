/*
 * Makes a lamp flicker. OnEnable records the renderer's colour and starts Flicker, which waits a
 * random gap and then runs a burst of flicks. Each flick dims the colour and hides the glow
 * renderer for about flickerTime, then restores both. Die stops the loop and hides both the lamp
 * and the glow.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Renderer))]

public class Flickerer : MonoBehaviour {

	Color flickerColor = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
	public Renderer glow;

	public float flickerTime = 0.1f;
	float flickerTimeVariation = 0.05f;
	[NotLessThan(1)]
	public int minNumberOfFlicks = 1;
	[NotLessThan(1)]
	public int maxNumberOfFlicks = 3;
	public float averageTimeBetweenFlicks = 0;
	[NotLessThan(0.1f)]
	public float minSecondsBetweenFlickers;
	[NotLessThan(0.1f)]
	public float maxSecondsBetweenFlickers;

	Color initialColor;

	// Use this for initialization
	public void OnEnable () {
		initialColor = renderer.material.color;
		StartCoroutine (Flicker ());
	}

	// A flick cut short puts its colour and glow back (the glow stays off once Die hid the lamp),
	// and the loop ends with the component.
	void OnDisable () {
		StopAllCoroutines ();
		renderer.material.color = initialColor;
		glow.enabled = renderer.enabled;
	}

	IEnumerator Flicker() {
		while (true) {
			yield return new WaitForSeconds(Random.Range(minSecondsBetweenFlickers, maxSecondsBetweenFlickers));
			// The int overload of Random.Range excludes its upper bound, so the defaults 1 and 3
			// give bursts of 1 or 2 flicks.
			int numberOfFlicks = Random.Range( minNumberOfFlicks, maxNumberOfFlicks );
			while( numberOfFlicks > 0) {
				renderer.material.color = flickerColor;
				glow.enabled = false;
				// The dimmed phase lasts flickerTime plus or minus up to 0.05, so 0.05 to 0.15
				// seconds with the default 0.1.
				yield return new WaitForSeconds( flickerTime + Random.Range(-flickerTimeVariation, flickerTimeVariation) );
				renderer.material.color = initialColor;
				glow.enabled = true;
				yield return new WaitForSeconds( flickerTime );
				numberOfFlicks--;
			}
			yield return null;
		}
	}

	void Die() {
		print ("Disabling flicker");
		StopAllCoroutines ();
		renderer.enabled = false;
		glow.enabled = false;
	}
}
