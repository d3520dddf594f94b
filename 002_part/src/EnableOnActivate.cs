/*
 * Sets each listed component's enabled flag to initialState on activation and to its opposite on
 * deactivation. With initialState false, activation disables the components.
 */
using UnityEngine;

public class EnableOnActivate : IActivated
{
    public MonoBehaviour[] toEnable;
    public bool initialState = true;

    public override void Activate(GameObject activator = null)
    {
		foreach (var t in toEnable)
		{
			t.enabled = initialState;
		}
    }

    public override void DeActivate(GameObject deActivator = null)
    {
		foreach (var t in toEnable)
		{
			t.enabled = !initialState;
		}
    }

}
