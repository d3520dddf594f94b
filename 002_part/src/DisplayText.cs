/*
 * Shows text for duration seconds through the shared message display on activation. Deactivation
 * posts a hide-text notification that names no particular message.
 */
using UnityEngine;

public class DisplayText : IActivated
{
    public string text;
    public float duration = 2;

    public override void Activate(GameObject activator = null)
    {
		StaticGlobals.DisplayMessage (text, duration);
    }

    public override void DeActivate(GameObject deActivator = null)
    {
        NotificationCentre.PostNotification(this, StaticGlobals.HideTextEvent);
    }
}
