using UnityEngine;

public class DisplayText : IActivated
{
    public string text;
    public float duration;

    public override void Activate(GameObject activator = null)
    {
		// The duration field is ignored here, and every message is shown for 2.
		StaticGlobals.DisplayMessage (text, 2);
    }

    public override void DeActivate(GameObject deActivator = null)
    {
        // Hides the message through a global event, which may hide text shown by another source.
        NotificationCentre.PostNotification(this, StaticGlobals.HideTextEvent);
    }
}
