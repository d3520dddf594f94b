/*
 * Runs a countdown. Activation posts a TimerEvent carrying timer and schedules TurnOff, which
 * deactivates with the stored activator. Player death cancels any pending TurnOff and calls it at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class IActivatedTimedPuzzle : IActivated
{
	private GameObject activator;

	[IncrementableRange(12, 4)]
	public float timer = 12;

	private void Awake()
	{
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
	}

	/// <summary>
	/// Runs TurnOff even when nothing was activated, so DeActivate may receive a null activator.
	/// </summary>
	private void OnSlinkiDeath()
	{
		CancelInvoke("TurnOff");
		TurnOff();
	}

	public override void Activate(GameObject activator = null)
	{
		// Activating again during a running countdown is ignored. With the default 12, TurnOff
		// fires after 11 seconds.
		if (timer > 0 && !IsInvoking("TurnOff"))
		{
			this.activator = activator;

			// Set the timer up
			NotificationCentre.PostNotification(this, StaticGlobals.TimerEvent, new Dictionary<string, object>{{"value", timer}});

			// Invoke the turn off a bit early
			Invoke("TurnOff", timer-1);
		}
	}

	protected virtual void TurnOff()
	{
		DeActivate(activator);
	}
}
