/*
 * Moves a platform through a list of relative offsets, each with its own per-axis speeds and a
 * wait before it. The platform walks the list forward, then either walks it backward or stops. One
 * coroutine drives the motion, and enabling, disabling and OnSlinkiDeath stop and recreate it;
 * index and way keep progress across restarts. Objects in the trigger get this platform as their
 * transport, and speed turns the last frame's displacement into a velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingPlatform : MonoBehaviour {
	
	private int way = 1, index = 0;
	private Vector3 startingPoint, lastPosition;
	private IEnumerator moving = null;
	private bool playsound = false, completed = false;
	public bool reverseAtEnd = true, restartAfterDeath = true;
	[System.Serializable]
	public class Route {
		public Vector3 distance = new Vector3(0.0f, 0.0f, 0.0f);
		public Vector3 speed = Vector3.zero;
		public float waitTime = -1.0f;
	}
	public Route[] route;
	List<GameObject> objectsInPlatform = new List<GameObject>(1);
	
	void Awake() {
		startingPoint = transform.position;
		lastPosition = transform.position;
		objectsInPlatform.Insert(0, gameObject);
	}
	
	void OnDisable() {
		completed = true;
		lastPosition = transform.position;
		StopCoroutine(moving);
		// This makes a later OnEnable restart the sound. On the first OnEnable, which runs before
		// Start, it is still false, so Start plays the sound instead.
		playsound = true;
		SendMessage("StopEvent", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnEnable() {
		completed = false;
		lastPosition = transform.position;
		if(moving != null) StopCoroutine(moving);
		moving = MovePlatform();
		if(playsound) SendMessage("PlayEvent", SendMessageOptions.DontRequireReceiver);
		StartCoroutine(moving);
	}

	void Start() {
		if(route.Length == 0)
			Debug.Log("MovingPlatform: ERROR! NO ROUTE DEFINED!");

		SendMessage("PlayEvent", SendMessageOptions.DontRequireReceiver);

		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
	}

	void OnSlinkiDeath() {
		way = 1; index = 0; completed = false;
		transform.position = startingPoint;
		lastPosition = transform.position;
		if(moving != null) {
			StopCoroutine(moving);
			moving = MovePlatform();
			if(restartAfterDeath) StartCoroutine(moving);
		}
	}
	
	IEnumerator MovePlatform() {
		while(!completed) {
			// Example with three segments: after segment 2 finishes, index reaches 3, way flips to
			// -1 and index returns to 2. Segment 2 then runs again with its distance negated.
			if((way == 1 && index == route.Length) || (way == -1 && index == -1)) {
				if(reverseAtEnd)
					way *= -1;
				else completed = true;
				lastPosition = transform.position;
			}
			else {
				yield return new WaitForSeconds(route[index].waitTime);
				Vector3 destination = transform.position + way * route[index].distance;

				do {
					// Each axis moves toward the target at its own speed, so the axes can arrive
					// on different frames. The segment ends once the platform is within 0.1 units
					// of the target.
					float x = Mathf.MoveTowards(transform.position.x, destination.x, route[index].speed.x * Time.deltaTime);
					float y = Mathf.MoveTowards(transform.position.y, destination.y, route[index].speed.y * Time.deltaTime);
					float z = Mathf.MoveTowards(transform.position.z, destination.z, route[index].speed.z * Time.deltaTime);
					lastPosition = transform.position;
					transform.position = new Vector3(x, y, z);
					yield return null;
				} while ((Vector3.Distance(transform.position, destination) > 0.1f));
				lastPosition = transform.position;
			}
			index += way;
			yield return null;
		}
		yield return null;
	}

	void OnTriggerEnter(Collider collider) { AddObject(collider); }
	void OnTriggerExit(Collider collider) { RemoveObject(collider); }

	void AddObject(Collider collider) {
		objectsInPlatform.Add(collider.gameObject);
		if(collider.GetComponent<KinematicController>() != null)
			collider.GetComponent<KinematicController>().transport = this;
	}
	
	void RemoveObject(Collider collider) {
		// The scan starts at 1 because Awake put the platform itself in slot 0. Stepping back
		// re-checks the entry that shifted into slot i, so every copy is removed.
		for(int i = 1; i < objectsInPlatform.Count; ++i) {
			if(objectsInPlatform[i] == collider.gameObject) {
				objectsInPlatform.RemoveAt(i);
				--i;
				if(collider.GetComponent<KinematicController>() != null)
					collider.GetComponent<KinematicController>().transport = null;
			}
		}
	}

	public Vector3 speed {
		get {
			// A zero frame time would divide by zero. Example: moving 0.05 units in a 0.02 s frame
			// gives 2.5 units per second.
			if(completed || Time.deltaTime == 0)
				return Vector3.zero;
			return (transform.position - lastPosition) / Time.deltaTime;
		}
	}

	void OnDrawGizmos() {
		Gizmos.DrawWireSphere(transform.position + route[0].distance, 0.5f);
		Vector3 lastPoint = transform.position + route[0].distance;
		for(int i = 1; i < route.Length; ++i) {
			Gizmos.DrawWireSphere(lastPoint + route[i].distance, 0.5f);
			lastPoint += route[i].distance;
		}
	}
}
