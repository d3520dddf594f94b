/*
 * Registers in Awake for the OwlFlash notification and plays its flash tween group whenever it
 * arrives.
 */
using UnityEngine;

public class OwlFlash : MonoBehaviour {

    public dfTweenGroup flashAnimation;

    public OwlFlash() { }

	// Use this for initialization
	void Awake () {

        NotificationCentre.AddObserver(this, StaticGlobals.OwlFlash);

	}
	
	void OnOwlFlash () {        
        flashAnimation.Play();
    }
}
