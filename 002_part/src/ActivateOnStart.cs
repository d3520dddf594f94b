/*
 * At Start, activates each target in toActivate once, with no activator.
 */
using UnityEngine;


public class ActivateOnStart : MonoBehaviour
{
    public IActivated[] toActivate;

	private void Start ()
	{
	    foreach (var activated in toActivate)
	    {
	        activated.Activate();
	    }
	}
}
