/*
 * Shared base for enemy AI: subclasses call Init in Start, set stateFunc and start Action, which
 * runs the current state coroutine to its end, waits AIupdateFrequency seconds and repeats. A
 * state changes behaviour by reassigning stateFunc, picked up on the next tick. The class also
 * offers sight checks and facing toward Slinki, and destroys the enemy when Slinki dies or after
 * death.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(KinematicController))]
[RequireComponent(typeof(Animator))]
public class EnemyControllerBase : MonoBehaviour
{
	//state machines
	public delegate IEnumerator State();
	
	//fields
	public float AIupdateFrequency = 0.1f;
	public float visionRange = 4;
	public LayerMask visionMask;
	public Transform eye;
	
	//state
	protected Spawner _spawner;
	protected KinematicController kinController;
	protected GameObject slinki;
	protected Animator animator;
	
	protected State stateFunc;
	
	public Vector3 slinkiDirection
	{
		get { return (slinkiDirectionNonNorm).normalized; }
	}
	
	public Vector3 slinkiDirectionNonNorm
	{
		get { return (slinki.transform.position - transform.position); }
	}
	
	public Spawner spawner { get {return _spawner;} set {_spawner = value; } }
	
	#region MonoBehaviour stuff
	void Awake()
	{
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
	}
	#endregion
	
	#region methods
	protected void Init()
	{
		slinki = StaticGlobals.Slinki;
		animator = GetComponent<Animator>();
		kinController = GetComponent<KinematicController>();
	}
	
	#region message receivers
	public void OnSlinkiDeath()
	{
		Destroy(this.gameObject);
	}
	#endregion

	public IEnumerator Action()
	{
		while(true)
		{
			yield return StartCoroutine(stateFunc());
			yield return new WaitForSeconds(AIupdateFrequency);
		}
	}
	
	/// <summary>
	/// Broadcast by HealthSystem after its death timer; expects spawner to have been assigned.
	/// </summary>
	private void OnPostDeath()
	{
		_spawner.HasDied();
		Destroy(this.gameObject);
	}
	
	protected bool IsSeeingSlinki(out RaycastHit hit)
	{
		if(slinki == null)
		{
			hit = new RaycastHit();
			return false;
		}
		
		// Aims at the middle of Slinki's character controller height, not its pivot.
		Vector3 target = (slinki.transform.position + (slinki.GetComponent<CharacterController>().height/2) * slinki.transform.up) - eye.position;
		
		// Slinki counts as seen only when the first hit within visionRange on visionMask is on the
		// Slinki layer, so anything nearer blocks sight.
		return Physics.Raycast(eye.position, 
							   target.normalized, 
							   out hit,
							   visionRange, 
							   visionMask) && (hit.collider.gameObject.layer == LayerMask.NameToLayer("Slinki"));
	}
	
	protected void FaceSlinki()
	{
		Vector3 dir = slinkiDirection;
		// Only x remains, so the enemy faces straight left or right along the play axis.
		dir.y = 0;
		dir.z = 0;
		transform.rotation = Quaternion.LookRotation(dir);
	}
	
	public virtual void DrawGizmos(Vector3 spawnPoint)
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(spawnPoint, visionRange);
	}
	#endregion
}
