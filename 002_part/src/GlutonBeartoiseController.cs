/*
 * Stationary enemy that keeps an idle sound going and throws jars at Slinki. StateIdle runs until
 * Slinki is seen; StateThrow then turns toward Slinki, starts the drink sound and throw animation,
 * and parks in Wait. Messages move it on: DoneThrowing returns to StateThrow, ProjectileDestroyed
 * aborts the drink, and GrowJar and ThrowJar swap a dummy jar in the hand for a live projectile.
 */
using FMO = FMOD.Studio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlutonBeartoiseController : EnemyControllerBase
{
	public GameObject hand;
	public GameObject jar;
	public GameObject dummyJar;
	
	public FMOD_StudioEventEmitter idle;
	public FMOD_StudioEventEmitter drink;
	
	// Use this for initialization
	void Start ()
	{
		Init();
		
		stateFunc = StateIdle;
		
		StartCoroutine(Action());
	}
	
	//state func
	public IEnumerator StateIdle()
	{
		// Restarts the idle sound whenever a tick finds it not playing.
		if(idle.getPlaybackState()!=FMOD.Studio.PLAYBACK_STATE.PLAYING)
		{
			idle.Play();
		}
		
		RaycastHit hit;
		if(IsSeeingSlinki(out hit))
		{
			idle.Stop();
			FaceSlinki();
			stateFunc = StateThrow;
		}
		
		yield return null;
	}
	
	public IEnumerator StateThrow()
	{
		RaycastHit hit;
		if(!IsSeeingSlinki(out hit))
		{
			stateFunc = StateIdle;
		}
		else
		{
			// A frame passes after turning before the drink sound and throw trigger.
			TurnToSlinki();
			yield return null;
			
			drink.Play();
			
			animator.SetTrigger("throw2");
			
			// Wait does nothing, so the enemy holds until DoneThrowing or ProjectileDestroyed
			// reassigns the state.
			stateFunc = Wait;
		}
		
		yield return null;
	}
	
	#region messages receiver
	private void ProjectileDestroyed()
	{
		drink.Stop();
		animator.SetTrigger("drinkabort");
		stateFunc = Wait;
	}
	
	public IEnumerator Wait()
	{
		yield return null;
	}	
	
	private void DoneThrowing()
	{
		
		stateFunc = StateThrow;
	}	
	
	private void Die()
	{
		StopAllCoroutines();
		animator.SetTrigger("death");
		collider.enabled = false;
		kinController.enabled = false;
	}
	#endregion
	
	#region animation event receiver
	private void GrowJar()
	{		
		// Only one dummy jar is grown; one already in the hand is kept.
		if(!hand.transform.FindChild("Jar"))
		{
			GameObject jar = Instantiate(dummyJar, hand.transform.position, dummyJar.transform.rotation) as GameObject;
			jar.transform.parent = hand.transform;
			jar.transform.localRotation = dummyJar.transform.rotation;
			jar.name = "Jar";
		}
	}
	
	private void TurnToSlinki()
	{
		Vector3 dir = (slinki.transform.position + (slinki.GetComponent<CharacterController>().height/2) * slinki.transform.up)
			    		- transform.position;
		// Dropping y keeps the turn level.
		dir.y = 0;
		dir = dir.normalized;

		transform.rotation = Quaternion.LookRotation(dir);
	}
	
	private void ThrowJar()
	{		
		var jarTransform = hand.transform.FindChild("Jar");
		if(jarTransform != null)
		{
			Utils.PlayOneShotSound("event:/Beartoise/NPCB_throw", transform.position);
			
			// The live jar starts at the dummy's x and y on the gameplay z plane, and the dummy is
			// removed.
			GameObject jar = Instantiate(this.jar, new Vector3(jarTransform.position.x,
			                                                   jarTransform.position.y,
			                                                   KinematicController.zPlane), 
			                             this.jar.transform.rotation) as GameObject;
			
			Destroy(jarTransform.gameObject);
			
			Projectile pro = jar.GetComponent<Projectile>();
			
			Vector3 dir = ((slinki.transform.position + (slinki.GetComponent<CharacterController>().height/2) * slinki.transform.up)
			    		- transform.position);
			dir.y = 0;
			
			//flinging at an angle
			if(Vector3.Dot(transform.forward, dir.normalized) < 0)
			{
				// With Slinki behind the facing direction, the jar is aimed forward and down;
				// otherwise its own direction stays.
				pro.direction = transform.forward + Vector3.down;
			}	
			
			pro.enabled = true;
		}
	}
	#endregion
}
