/*
 * Turns a trigger volume into the level's current checkpoint and plays its effects. When something
 * enters, it replaces LevelManager's current checkpoint: the old one re-enables its collider and
 * fades its glow out, while this one disables its collider and fades its glow in. SpawnSlinki
 * creates a player at this position and runs SpawnAnimation, which hides the player, grows and
 * then shrinks the sphere, shows the player again, and posts start and end notifications.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Collider))]
public class Checkpoint : MonoBehaviour {
	
	public GameObject slinkiPrefab;
	
	private Renderer[] glowyThings;
	
	public GameObject inverterSphere;
	/// <summary>
	/// Uniform scale the sphere reaches at the peak of the spawn animation, before it shrinks back.
	/// </summary>
	private float maximumSphereSize = 2.80f;
	
	static float SphereEffectDuration = 1.0f;
		
	public static Checkpoint activeCheckpoint
	{
		get
		{
			return LevelManager.Instance.currentCheckpoint;	
		}	
	}
	
	
	void OnTriggerEnter (Collider hit) {
		if(LevelManager.Instance.currentCheckpoint != this)
		{
			LevelManager.Instance.currentCheckpoint.DeactivateCheckpoint();
		}
		
		LevelManager.Instance.currentCheckpoint = this;
		
		StaticGlobals.Slinki.SendMessage("OnCheckpointReached", SendMessageOptions.DontRequireReceiver);
		
		// The renderers are only collected here, so ShowGlow and HideGlow need this checkpoint to
		// have been entered at least once.
		glowyThings = GetComponentsInChildren<Renderer>();
				
		ActivateCheckpoint();
	}
	
	private void ActivateCheckpoint()
	{
		// With the collider off, the checkpoint cannot be re-triggered while it is active;
		// DeactivateCheckpoint turns it back on.
		collider.enabled = false;
		StartCoroutine(Utils.InterpolateAction(ShowGlow,1.0f));
		Utils.PlayOneShotSound("event:/Level/EFCT_check-point1",transform.position);
	}
	
	public void DeactivateCheckpoint()
	{
		collider.enabled = true;
		// This also cancels a glow fade-in that is still running, so the two fades do not both
		// write _IlumRange in the same frames.
		StopAllCoroutines();
		StartCoroutine(Utils.InterpolateAction(HideGlow,1.0f));
	}
	
	public void SpawnSlinki()
	{	
		Utils.PlayOneShotSound("event:/Slinki/PC01_spawn",transform.position);
		var slinki = Instantiate(slinkiPrefab,transform.position,slinkiPrefab.transform.rotation) as GameObject;
		StartCoroutine(SpawnAnimation(slinki));
	}
	
	IEnumerator SpawnAnimation(GameObject go)
	{
		NotificationCentre.PostNotification(this,StaticGlobals.SlinkiSpawnEvent);
		go.GetComponent<PlayerController>().DisableAllInteractions();        
		foreach(var ren in go.GetComponentsInChildren<Renderer>(true))
		{
			ren.enabled = false;
		}
		var conv = GetComponent<ParticleConverge>();
		
		conv.target = transform;
		conv.enabled = true;
		inverterSphere.SetActive(true);
		inverterSphere.transform.localScale = Vector3.zero;
		
		var start = Time.timeSinceLevelLoad;
		var end = start + SphereEffectDuration;
		var currTime = Time.timeSinceLevelLoad;
		var timePercentage = 0.0f;
		while(currTime < end)
		{
			// Fraction of the effect elapsed: with start 10, end 11 and currTime 10.25 this gives
			// 1 - 0.75/1 = 0.25, so the sphere scale is 0.7.
			timePercentage = 1.0f - ((end - currTime) / (end - start));
			var scaleVal = Mathf.Lerp(0.0f,maximumSphereSize,timePercentage);
			inverterSphere.transform.localScale = new Vector3(scaleVal,scaleVal,scaleVal);
			yield return null;
			currTime = Time.timeSinceLevelLoad;
		}
		
		// The player is moved to 0.95 units below the sphere's centre once the sphere is at full
		// size.
		go.transform.position = inverterSphere.transform.position + Vector3.up * -0.95f;
		
		foreach(var ren in go.GetComponentsInChildren<Renderer>(true))
		{
			ren.enabled = true;
		}
		
		yield return new WaitForSeconds(0.3f);
		
		start = Time.timeSinceLevelLoad;
		end = start + 0.3f;
		while(Time.timeSinceLevelLoad < end)
		{
			timePercentage = 1.0f - ((end - Time.timeSinceLevelLoad) / (end - start));
			var scaleVal = Mathf.Lerp(maximumSphereSize,0.0f,timePercentage);
			inverterSphere.transform.localScale = new Vector3(scaleVal,scaleVal,scaleVal);
			yield return null;
		}
		
		inverterSphere.SetActive(false);
		conv.enabled = false;
		// Movement is switched on only after the sphere has shrunk and been hidden.
		go.GetComponent<KinematicController>().enabled = true;
		NotificationCentre.PostNotification(this,StaticGlobals.SlinkiSpawnEndEvent);
	}
	
	private void ShowGlow(float interpolationFactor)
	{
		// Berp eases the shader's _IlumRange from 0 toward 0.85 as the factor supplied by
		// Utils.InterpolateAction advances.
		var lerped = Mathfx.Berp(0.0f,0.85f,interpolationFactor);
		foreach(var material in glowyThings)
		{
			material.material.SetFloat("_IlumRange", lerped);
		}
	}
	
	private void HideGlow(float interpolationFactor)
	{
		var lerped = Mathfx.Berp(0.85f,0.0f,interpolationFactor);
		foreach(var material in glowyThings)
		{
			material.material.SetFloat("_IlumRange", lerped);
		}
	}
}
