/*
 * Bridges the two component families: activating this starts a linked IActivator's activation, and
 * deactivating starts its deactivation.
 */
using UnityEngine;

public class ActivateActivator : IActivated
{
    public IActivator activate;

    public override void Activate (GameObject activator = null)
	{
	    activate.StartActivation();
	}

    public override void DeActivate(GameObject deActivator = null)
    {
	    activate.StartDeactivation();
	}
}
