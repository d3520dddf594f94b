/*
 * Shows this GameObject on activation and hides it on deactivation, with the GameObject passed in
 * ignored.
 */
using UnityEngine;

public class ActivateGameObject : IActivated
{
    public override void Activate(GameObject activator = null)
    {
        gameObject.SetActive(true);
    }

    public override void DeActivate(GameObject activator = null)
    {
        gameObject.SetActive(false);
    }
}
