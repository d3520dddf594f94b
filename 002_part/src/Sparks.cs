/*
 * Plays a spark sound on start and, if stop is set, deactivates itself two seconds later.
 */
using UnityEngine;

public class Sparks : MonoBehaviour {
	public bool stop = true;
	void Start () {
        Utils.PlayOneShotSound("event:/Level/EFCT_Cables_sparkles1", transform.position);
		if(stop) Invoke("StopSparks", 2.0f);
	}

	void StopSparks() {
		gameObject.SetActive(false);
	}
}
