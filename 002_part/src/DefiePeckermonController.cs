/*
 * Flying enemy that patrols a loop of waypoints and drops bags on Slinki. The base Action loop
 * runs StateWander every AI tick; once Slinki is seen and the cooldown has passed, it halts, fires
 * the throw animation and waits in ThrowState. GrowBag, invoked by name, attaches a bag to the
 * hand; ThrowBag releases it as a falling projectile, resumes wandering and restarts the cooldown
 * clock.
 */
using UnityEngine;
using System.Collections;

public class DefiePeckermonController : EnemyControllerBase
{
	public GameObject bag;
	public Vector2 coolDownTimeRange = new Vector2(5,15);

	public Vector3[] path;

	public GameObject hand;
	
	private Vector3[] effectivePath;
	private int current;
	
	private Vector3 nextWaypont;
	
	private CharacterController controller;
	
	private Vector3 jarThrowDir;
	private float time;
	private float coolDownTime;	

	// Use this for initialization
	void Start ()
	{
		Init();
		
		controller = GetComponent<CharacterController>();
		
		effectivePath = new Vector3[path.Length];
		
		// Waypoints are authored relative to the spawn and stored as world points from the
		// controller centre, e.g. spawn (10,0,0), centre (0,1,0) and point (2,3,0) give (12,4,0).
		for(int i = 0; i < path.Length; ++i)
			effectivePath[i] = path[i] + transform.position + controller.center;
		
		nextWaypont = path[current].normalized;
		
		stateFunc = StateWander;
		
		StartCoroutine(Action());
	}
	
	// Update is called once per frame
	void Update()
	{
		animator.SetFloat("speed", Mathf.Abs(kinController.horizontalSpeed));
	}
	
	public IEnumerator StateWander()
	{		
		RaycastHit hit;
		// time and coolDownTime both start at zero, so the first sighting can throw at once.
		if(IsSeeingSlinki(out hit) && (Time.time - time) >= coolDownTime)
		{
			// Draws the next wait uniformly between x and y; with the default (5,15) and
			// Random.value 0.3 it is 8 seconds.
			coolDownTime = Random.value * (coolDownTimeRange.y - coolDownTimeRange.x) + coolDownTimeRange.x;
			animator.SetTrigger("throw");
			
			// Zeroing both speeds holds the enemy still while the throw plays.
			kinController.horizontalSpeed = kinController.verticalSpeed = 0;
			
			stateFunc = ThrowState;
			yield break;
		}
		
		nextWaypont = (effectivePath[current] - (transform.position + controller.center)).normalized;
		if(Vector3.Distance(transform.position + controller.center, effectivePath[current]) > 2.0f)
		{
			// Speed is the unit direction scaled by runSpeed and the tick length, so diagonal legs
			// split it between x and y.
			kinController.horizontalSpeed = nextWaypont.x * kinController.runSpeed * AIupdateFrequency;
			kinController.verticalSpeed = nextWaypont.y * kinController.runSpeed * AIupdateFrequency;	
			
			// A factor of 10 at the default tick is clamped to 1 by Slerp, so the enemy snaps to
			// face its horizontal travel.
			transform.rotation = Quaternion.Slerp(transform.rotation, 
			                                      Quaternion.LookRotation(kinController.horizontalSpeed * Vector3.right), 
												  AIupdateFrequency * 100);
		}
		else
		{
			// Within 2 units the waypoint counts as reached and the index wraps, e.g. index 2 of 3
			// points becomes 0.
			current = ++current % path.Length; 
		}
		
		yield return null;
	}
	
	public IEnumerator ThrowState()
	{
		yield return null;
	}
	
	#region message receivers
	private void Die()
	{
		// Stopping coroutines ends the Action loop, so no state runs after death.
		StopAllCoroutines();
		animator.SetTrigger("death");
		collider.enabled = false;
		kinController.enabled = false;
	}	
	
	private void GrowBag()
	{
		Utils.PlayOneShotSound("event:/Peckermon/NPCP_throw", transform.position);
		
		// Parented to the hand so it follows the animation, and named Bag so ThrowBag can find it.
		GameObject jar = Instantiate(bag, hand.transform.position, bag.transform.rotation) as GameObject;
		jar.name = "Bag";
		jar.transform.rotation = bag.transform.rotation;
		jar.transform.parent = hand.transform;
	}
	
	private void ThrowBag()
	{
		// With no Bag in the hand nothing is thrown, but wandering and the cooldown clock still
		// resume.
		var bag = hand.transform.FindChild("Bag");
		if(bag != null)
		{
			GameObject jar = bag.gameObject;
			
			jar.transform.parent = null;
			// The released bag is put on the shared gameplay z plane, then set falling straight
			// down at speed 10.
			jar.transform.position = new Vector3(jar.transform.position.x, jar.transform.position.y, KinematicController.zPlane);
			
			Projectile pro = jar.GetComponent<Projectile>();
			pro.speed = 10;
			pro.direction = Vector3.down;
			pro.enabled = true;
		}
		stateFunc = StateWander;
		time = Time.time;
	}

	void PlayFlySound()
	{
		Utils.PlayOneShotSound("event:/Peckermon/NPCP_fly", transform.position);
	}
	#endregion
	
	#region gizmos
	/// <summary>
	/// Marks each waypoint relative to the given spawn point, without the controller centre that
	/// Start adds.
	/// </summary>
	public override void DrawGizmos(Vector3 spawnPoint)
	{
		base.DrawGizmos(spawnPoint);
		
		Gizmos.color = Color.white;
		if(path != null)
		{
			foreach(Vector3 p in path)
			{
				Gizmos.DrawWireSphere(spawnPoint + p, 0.5f);
			}
		}
	}
	#endregion
}
