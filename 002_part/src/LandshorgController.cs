/*
 * Drives a patrolling enemy as a state machine in which each state coroutine is stored in
 * stateFunc and reassigns it to move on. It patrols around its starting x, jumps at Slinki on
 * sight, and lands back into waiting. While godMode is on it cannot be harmed. NotHurt switches
 * godMode off and starts a flop of up to three seconds, which Hurt can end early.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(FMOD_StudioEventEmitter))]
public class LandshorgController : EnemyControllerBase
{
	public float maxDistance;
	public LayerMask floorLayers;

	public FMOD_StudioEventEmitter idle;

	HealthSystem health;

	/// <summary>
	/// Patrol centre, taken once in Start; the patrol ends are startX plus and minus maxDistance.
	/// </summary>
	float startX;
	int direction = 1;
	bool hurt;
	bool hit;

	void Start() {
		Init();
		FaceSlinki();

		health = GetComponent<HealthSystem>();
		stateFunc = StateWait;
		startX = transform.position.x;
		health.godMode = true;

		StartCoroutine(Action());
	}

	IEnumerator StateAirborne() {
		// Rising ends once vertical speed reaches zero or below. The jump values 1, 2 and 3 mark
		// take-off, descent and landing.
		if(kinController.verticalSpeed <= 0f) {
			animator.SetInteger("jump", 2);
			stateFunc = StateDescending;
		}
		yield return null;
	}

	IEnumerator StateDescending() {
		while(!kinController.isGrounded) {
			yield return null;
		}
		animator.SetInteger("jump", 3);
		stateFunc = StateWait;
	}

	IEnumerator StateAttack() {
		FaceSlinki();
		Utils.PlayOneShotSound("event:/Shorg/NPCS_jump", transform.position);
		animator.SetInteger("jump", 1);
		kinController.verticalSpeed = kinController.jump;
		// Horizontal speed is the distance to Slinki, capped at runSpeed and signed by
		// slinkiDirection.x. For example, a distance of 2 with runSpeed 6 gives 2.
		kinController.horizontalSpeed = slinkiDirection.x * Mathf.Min((slinki.transform.position - transform.position).magnitude, kinController.runSpeed);
		stateFunc = StateAirborne;
		yield return null;
	}

	public IEnumerator StateWander(){
		if(idle.getPlaybackState() != FMOD.Studio.PLAYBACK_STATE.PLAYING){idle.Play();}
		// With startX 10, maxDistance 5 and direction 1, x 12 gives a gap of 3, so it runs right.
		// At x 14.2 the gap of 0.8 is within 1, so direction flips and the target becomes 5.
		float dist = startX + direction * maxDistance - transform.position.x;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Mathf.Sign(dist) * Vector3.right), Time.deltaTime * 30f);
		if(Mathf.Abs(dist) > 1f) {
			kinController.horizontalSpeed = Mathf.Sign(dist) * kinController.runSpeed * AIupdateFrequency;
		} else {
			direction = -direction;
		}
		RaycastHit hit;
		if(IsSeeingSlinki(out hit)) {
			stateFunc = StateAttack;
			idle.Stop();
		}
		yield return null;
	}

	void DoneDiving() {
		// Skipping this during a flop keeps godMode off until the flop ends.
		if(stateFunc != StateFlopping) {
			health.godMode = true;
			stateFunc = StateWander;
		}
	}

	IEnumerator StateFlopping() {
		kinController.verticalSpeed = 0f;
		kinController.horizontalSpeed = 0f;
		float time = Time.time;
		// Ends after three seconds, or as soon as Hurt sets hurt.
		while(Time.time - time < 3f && !hurt) {
			yield return null;
		}
		animator.SetTrigger("unhit");
		hurt = false;
		hit = false;
		stateFunc = StateWait;
	}

	IEnumerator StateWait() {
		if(hit) {
			stateFunc = StateFlopping;
		}
		yield return null;
	}

	void MidDive() {
		kinController.horizontalSpeed = 0f;
	}

	void NotHurt() {
		hit = true;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((float)direction * Vector3.right), Time.deltaTime * 100f);
		health.godMode = false;
		idle.Stop();
		animator.SetTrigger("hit");
		stateFunc = StateFlopping;
	}

	void Hurt() {
		hurt = true;
	}

	void OnControllerColliderHit(ControllerColliderHit hit) {
		if(hit.gameObject.layer == LayerMask.NameToLayer("Default")) {
			if(hit.moveDirection.y < 0f) {
				kinController.horizontalSpeed = 0f;
			}
		}
	}

	void Die() {
		animator.SetTrigger("death");
		// Stopping coroutines halts the Action coroutine started in Start, so no state runs after
		// death.
		StopAllCoroutines();
		collider.enabled = false;
		kinController.enabled = false;
	}

	public override void DrawGizmos(Vector3 spawnPoint) {
		base.DrawGizmos(spawnPoint);
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(spawnPoint + Vector3.right * maxDistance, 0.5f);
		Gizmos.DrawWireSphere(spawnPoint - Vector3.right * maxDistance, 0.5f);
	}
}
