/*
 * While active, posts an AddAttentionPoint notification with this GameObject as focus and
 * importance as weight. Deactivation posts RemoveAttentionPoint with the same pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivatedCameraFocus : IActivatedTimed
{
    [Range(0,1)]
    public float importance = 0.8f;

	public override void Activate(GameObject activator = null)
	{
	    // The base call schedules an automatic DeActivate after activatedPeriod, so the attention
	    // point is removed without further calls.
	    base.Activate(activator);

	    var parameters = new Dictionary<string, object>();
	    parameters.Add("focus", gameObject);
	    parameters.Add("weight", importance);

		NotificationCentre.PostNotification(this, StaticGlobals.AddAttentionPoint, parameters);

	}

    public override void DeActivate(GameObject deActivator = null)
    {
		var parameters = new Dictionary<string, object>();
		parameters.Add("focus", gameObject);
		parameters.Add("weight", importance);
		
		NotificationCentre.PostNotification(this, StaticGlobals.RemoveAttentionPoint, parameters);

    }
}
