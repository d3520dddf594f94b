/*
 * On activation, assigns playedClip to the required Animation component and plays it; deactivation
 * keeps the default no-op.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class Animate : IActivated
{
	public AnimationClip playedClip;

	public override void Activate(GameObject activator = null)
	{
		animation.clip = playedClip;
		animation.Play();
	}
}
