/*
 * Inverts a target: activating this deactivates toActivate, and deactivating this activates it.
 * The activator is passed through unchanged.
 */
using UnityEngine;

public class DeactivateOnActivate : IActivated
{
    public IActivated toActivate;
    public override void Activate(GameObject activator = null)
    {
        toActivate.DeActivate(activator);
    }

    public override void DeActivate(GameObject deActivator = null)
    {
        toActivate.Activate(deActivator);
    }
}
