/*
 * Base class for anything that can be triggered: Activate is required, and DeActivate defaults to
 * doing nothing.
 */
using UnityEngine;

public abstract class IActivated : MonoBehaviour
{
	public abstract void Activate(GameObject activator = null);
    public virtual void DeActivate(GameObject deActivator = null) { }
}
