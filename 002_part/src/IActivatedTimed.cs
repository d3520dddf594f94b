/*
 * Adds an automatic reset: activating schedules DeActivate after activatedPeriod seconds, and a
 * period of zero means it stays on.
 */
using UnityEngine;

public abstract class IActivatedTimed : IActivated
{
    [Tooltip("Set to 0 to not deactivate it after a set period of time")]
    [NotLessThan(0)]
    public float activatedPeriod;

    private GameObject activator;

    public override void Activate(GameObject activator = null)
	{
        // Activating again while the timer runs neither restarts it nor replaces the stored
        // activator.
        if (activatedPeriod > 0 && !IsInvoking("TurnOff"))
	    {
            this.activator = activator;
            Invoke("TurnOff", activatedPeriod);
	    }
	}

    private void TurnOff()
    {
        DeActivate(activator);
    }
}
