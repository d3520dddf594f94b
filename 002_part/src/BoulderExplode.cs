/*
 * When enabled, throws this rigidbody away from a shared impact point in the scene, with an
 * impulse of 5000 and a spin.
 */
using UnityEngine;
public class BoulderExplode : MonoBehaviour
{
	private static Transform _explodeTransform;
	private Vector3 explodePos
	{
		get
		{
			// The impact transform is found by its path once, then cached in a static field shared
			// by all boulders. GameObject.Find returns only active objects.
			if (BoulderExplode._explodeTransform == null)
			{
				BoulderExplode._explodeTransform = GameObject.Find("Wave Motion Laser/Wave Beam 2/Wave impact").transform;
			}
			return BoulderExplode._explodeTransform.position;
		}
	}
	private void OnEnable()
	{
		base.rigidbody.AddForceAtPosition((base.transform.position - this.explodePos).normalized * 5000f, this.explodePos, ForceMode.Impulse);
		// The torque points against the direction of the push and is scaled by 150.
		base.rigidbody.AddTorque((base.transform.position - this.explodePos).normalized * -150f);
	}
	private void OnDrawGizmos()
	{
		Gizmos.DrawCube(this.explodePos, new Vector3(1f, 2f, 1f));
	}
}
