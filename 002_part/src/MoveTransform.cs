/*
 * Moves objectMoved toward the enter target when activated and the leave target when deactivated,
 * starting from its current position. Each move is a coroutine that blends each axis by its
 * animation curve over timeTaken seconds and fires timed events in order of normalised time,
 * locally through SendMessage or globally through NotificationCentre.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MoveTransform : IActivated
{
	[Serializable]
	public class TimedEvent
	{
		[Range(0.0f, 1.0f)] public float time;
		public string name = string.Empty;
		public bool localEvent = true;
	}

	[Serializable]
	public class ColliderEnterExitMovements
	{
		public Transform position;

		public float timeTaken = 1.0f; //animation length

		public List<TimedEvent> events = new List<TimedEvent>(); //events taking place while moving

		public AnimationCurve xOffset = AnimationCurve.Linear(0,0,1,1);
		public AnimationCurve yOffset = AnimationCurve.Linear(0,0,1,1);
		public AnimationCurve zOffset = AnimationCurve.Linear(0,0,1,1);
	}

	#region Fields
	public Transform objectMoved;

	public ColliderEnterExitMovements enter;
	public ColliderEnterExitMovements leave;
	#endregion

	#region IActivated implementation
	public override void Activate(GameObject activator)
	{
		// Only one move runs; an interrupted move's remaining events never fire.
		StopAllCoroutines();
		StartCoroutine(MoveTo(enter));
	}

	public override void DeActivate(GameObject deactivator)
	{
		StopAllCoroutines();
		StartCoroutine(MoveTo(leave));
	}
	#endregion

	private IEnumerator MoveTo(ColliderEnterExitMovements mov)
	{
		// Sorting by time lets events be drained from the queue front.
		Queue<TimedEvent> unExpiredEvents = new Queue<TimedEvent>(mov.events.OrderBy(s => s.time));

		if(mov.position != null)
		{
			Vector3 startPos = objectMoved.position;

			float start = Time.timeSinceLevelLoad;
			float end = start + mov.timeTaken;
			float currTime = Time.timeSinceLevelLoad;

			while(currTime < end)
			{
				// E.g. timeTaken 2 and 0.5 s elapsed: end minus currTime is 1.5, so progress is
				// 0.25.
				float timePercentage = 1.0f - (end - currTime) / mov.timeTaken;

				ProcessEvents(unExpiredEvents, timePercentage);

				//depending on animation curves, shout out different vectors
				Vector3 newPos = new Vector3();
				// Each curve maps progress to the share of distance covered on that axis; the
				// default linear curves give a straight, constant-speed move.
				newPos.x = startPos.x + (mov.position.position.x - startPos.x) * mov.xOffset.Evaluate(timePercentage);
				newPos.y = startPos.y + (mov.position.position.y - startPos.y) * mov.yOffset.Evaluate(timePercentage);
				newPos.z = startPos.z + (mov.position.position.z - startPos.z) * mov.zOffset.Evaluate(timePercentage);
				objectMoved.position = newPos;

				yield return null;

				currTime = Time.timeSinceLevelLoad;
			}
		}
		
		// Events not yet fired, such as those at time 1 or all of them when there is no target,
		// fire once the move ends.
		ProcessEvents(unExpiredEvents, 1.0f);
	}

	private void ProcessEvents(Queue<TimedEvent> unExpiredEvents, float currentTime)
	{
		while(unExpiredEvents.Count > 0 && unExpiredEvents.Peek().time <= currentTime)
		{
			TimedEvent e = unExpiredEvents.Dequeue();
			if(e.localEvent)
				SendMessage(e.name);
			else
				NotificationCentre.PostNotification(this, e.name);
		}
	}

	public void OnEnable()
	{
		// With no object to move, the component disables itself.
		if(objectMoved == null)
		{
			Debug.LogWarning("No object set to be moved", gameObject);
			enabled = false;
		}
	}
}
