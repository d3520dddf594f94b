/*
 * Enemy controller that initialises, turns to face Slinki, and runs the base state loop with a
 * fall state that only yields a frame; on death it freezes animation, collision and movement.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(HealthSystem))]
public class BallHodgeController : EnemyControllerBase
{
	// Use this for initialization
	void Start ()
	{
		Init();
		
		FaceSlinki();
		
		stateFunc = StateFall;
		
		StartCoroutine(Action());
	}
	
	//state func
	public IEnumerator StateFall()
	{
		yield return null;
	}
	
	#region utils
	private void OnDestroy()
	{
		
	}

	private void Die()
	{
		StopAllCoroutines();
		animator.enabled = false;
		collider.enabled = false;
		kinController.enabled = false;
	}
	#endregion
}
