/*
 * Tips a platform over after something stays in its trigger, then rights it again after a delay.
 * The falling flag ensures only one Fall sequence runs at a time. Fall waits, stops the
 * MovingPlatform and the thruster, shakes the first child, rotates the platform around the pivot,
 * waits restoreTime, rotates it back, and then restores the position, angles and movement.
 */
using UnityEngine;
using System.Collections;

public class FallingPlatform : MonoBehaviour 
{
	

	public float angle = 18.0f;
	public float rotDuration = 5.0f;
	/// <summary>
	/// Fall waits this value minus 0.5 seconds, which is the length of the shake in Warning; with
	/// the range minimum of 1, that wait is at least 0.5 seconds.
	/// </summary>
	[Range(1,60)]public float timeToColapse = 1.0f;
	[Range(0,60)]public float restoreTime = 5.0f;
	public ParticleSystem thruster;
	public Transform pivot;
	public MovingPlatform move;

	bool falling;
	Vector3 initialAngles;

	void Start()
	{
		initialAngles = transform.eulerAngles;
	}
		

	void OnTriggerStay(Collider hit)
	{
		if(falling) return;
		// The flag is set before the coroutine starts, so stay events during the sequence do not
		// start a second Fall; Fall clears it at the end.
		falling = true;
		StartCoroutine(Fall());
	}
	
	IEnumerator Fall()
	{
		
		yield return new WaitForSeconds(timeToColapse - 0.5f);
		
		move.enabled = false;
		thruster.enableEmission = false;
		yield return StartCoroutine(Warning(-Vector3.left));
		Vector3 pos = transform.position;		
		yield return StartCoroutine(FallingAnimation(-Vector3.left, false));
		yield return new WaitForSeconds(restoreTime);
		yield return StartCoroutine(FallingAnimation(Vector3.left, true));
		// Position and angles are restored explicitly because the two frame-rate-dependent
		// rotations need not cancel each other exactly.
		transform.position = pos;
		transform.eulerAngles = initialAngles;
		thruster.enableEmission = true;
		move.enabled = true;
		falling = false;
	}

	IEnumerator FallingAnimation(Vector3 axis, bool goingup)
	{
		float time = Time.time;
		while(Time.time - time <= rotDuration)
		{
			// Rotates angle degrees per second for rotDuration seconds, which is about 90 degrees
			// with the defaults of 18 and 5.
			transform.RotateAround(pivot.position, axis, angle * Time.deltaTime);
			yield return null;
		}
	}

	IEnumerator Warning(Vector3 axis)
	{
		float time = Time.time;
		int sign = 1;
		Vector3 angle = transform.GetChild(0).eulerAngles;
		Vector3 pos = transform.GetChild(0).position;
		while(Time.time - time <= 0.5f)
		{
			float time2 = Time.time;
			// Each 0.05-second leg turns the child at 80 degrees per second and then reverses
			// direction, shaking for about 0.5 seconds before the child's pose is restored.
			while(Time.time - time2 <= 0.05f)
			{
				transform.GetChild(0).RotateAround(pivot.position, axis, sign * 80 * Time.deltaTime);
				yield return null;
			}
			sign = sign * -1;
		}
		transform.GetChild(0).position = pos;
		transform.GetChild(0).eulerAngles = angle;
	}
}
