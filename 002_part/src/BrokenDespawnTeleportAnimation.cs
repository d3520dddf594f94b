/*
 * Plays a scripted teleport exit once the player enters the trigger. The Despawn coroutine
 * disables pause and the GUI, fires the teleporter animators, despawns the player and pulls it
 * beneath the inverter sphere. It then grows the sphere over 2 seconds, undespawns the player and
 * starts an activation. Next it shrinks the sphere over 0.5 seconds. Finally, EndLevel sends
 * ProcessNextLevel 28 seconds later.
 */
using System.Collections;
using UnityEngine;
public class BrokenDespawnTeleportAnimation : MonoBehaviour
{
	public GameObject inverterSphere;
	public Animator[] teleporters;
	private float maximumSphereSize = 2.8f;
	/// <summary>
	/// Only the player starts the sequence, once: the trigger switches off behind it.
	/// </summary>
	private void OnTriggerEnter(Collider hit)
	{
		if (hit.transform.root.gameObject != StaticGlobals.Slinki)
		{
			return;
		}
		base.collider.enabled = false;
		base.StartCoroutine(this.Despawn());
	}
	private IEnumerator Despawn()
	{
		NotificationCentre.PostNotification(null, StaticGlobals.DisableManualPause);
		NotificationCentre.PostNotification(null, StaticGlobals.HideGuiEvent);
		// The player is pulled to a point 0.95 units below the sphere's centre.
		Vector3 idealPos = this.inverterSphere.transform.position + Vector3.up * -0.95f;
		Animator[] teleporters = this.teleporters;
		for (int i = 0; i < teleporters.Length; i++)
		{
			Animator animator = teleporters[i];
			animator.SetTrigger("teleport");
		}
		// Waits one frame after setting the teleport triggers, then despawns the player.
		yield return null;
		StaticGlobals.Slinki.GetComponent<PlayerController>().Despawn();
		// Lerping by 3 times deltaTime each frame closes a fixed share of the remaining gap. The
		// loop ends once the player is within 0.1 units, so it never has to land on the point
		// exactly.
		while (Vector3.Distance(idealPos, StaticGlobals.Slinki.transform.position) >= 0.1f)
		{
			StaticGlobals.Slinki.transform.position = Vector3.Lerp(StaticGlobals.Slinki.transform.position, idealPos, Time.deltaTime * 3f);
			yield return null;
		}
		Utils.PlayOneShotSound("event:/Slinki/PC01_despawn", base.transform.position);
		// Requires a ParticleConverge component on this object. It converges on this object's
		// transform while the sphere grows and shrinks.
		ParticleConverge conv = base.GetComponent<ParticleConverge>();
		conv.target = base.transform;
		conv.enabled = true;
		this.inverterSphere.SetActive(true);
		// The sphere is activated at zero scale, so it grows from nothing.
		this.inverterSphere.transform.localScale = Vector3.zero;
		float start = Time.timeSinceLevelLoad;
		float end = start + 2f;
		float currTime = Time.timeSinceLevelLoad;
		while (currTime < end)
		{
			// This is the fraction of the 2-second window that has passed. At 1 second in, 1 - 1/2
			// = 0.5, which gives a scale of 1.4.
			float timePercentage = 1f - (end - currTime) / (end - start);
			float scaleVal = Mathf.Lerp(0f, this.maximumSphereSize, timePercentage);
			this.inverterSphere.transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
			yield return null;
			currTime = Time.timeSinceLevelLoad;
		}
		StaticGlobals.Slinki.GetComponent<PlayerController>().UnDespawn();
		base.GetComponent<ActivatorWrapper>().StartActivation();
		Animator[] teleporters2 = this.teleporters;
		for (int j = 0; j < teleporters2.Length; j++)
		{
			Animator animator2 = teleporters2[j];
			// Disabling the animators freezes the teleporters in their current pose.
			animator2.enabled = false;
		}
		start = Time.timeSinceLevelLoad;
		end = start + 0.5f;
		currTime = Time.timeSinceLevelLoad;
		// The shrink mirrors the growth over 0.5 seconds. The last frame can stop short of zero,
		// so the sphere is deactivated afterwards.
		while (currTime < end)
		{
			float timePercentage = 1f - (end - currTime) / (end - start);
			float scaleVal = Mathf.Lerp(this.maximumSphereSize, 0f, timePercentage);
			this.inverterSphere.transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
			yield return null;
			currTime = Time.timeSinceLevelLoad;
		}
		this.inverterSphere.SetActive(false);
		conv.enabled = false;
		// EndLevel runs 28 seconds later and sends ProcessNextLevel to this object's components.
		base.Invoke("EndLevel", 28f);
		yield break;
	}
	private void EndLevel()
	{
		base.SendMessage("ProcessNextLevel");
	}
}
