/*
 * Activates every listed target when Die runs, passing this GameObject as activator. When the
 * player-death notification it subscribes to in Awake arrives, it deactivates them only if
 * canDeactivateOnDeath is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateOnDeath : MonoBehaviour
{
    public List<IActivated> activatedObjects;
	public bool canDeactivateOnDeath = false;

	public void Awake()
	{
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
	}

	private void OnSlinkiDeath()
	{
		if (canDeactivateOnDeath)
		{
			foreach (var activated in activatedObjects)
			{
				activated.DeActivate(gameObject);
			}
		}
	}

    public void Die()
	{
	    foreach (IActivated activated in activatedObjects)
	    {
	        activated.Activate(gameObject);
	    }
	}
}
