/*
 * Turns the camera component on when activated and off when deactivated.
 */
using UnityEngine;

public class ActivateCamera : IActivated
{
	public override void Activate(GameObject activator = null){
		camera.enabled = true;
	}

	public override void DeActivate(GameObject deActivator = null){
		camera.enabled = false;
	}
}
