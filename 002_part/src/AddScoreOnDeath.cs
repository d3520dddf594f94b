/*
 * When Die is invoked, posts an AddScore notification whose "points" entry carries pointsToAdd as
 * a string, not a number.
 */
using System.Collections.Generic;
using UnityEngine;
public class AddScoreOnDeath : MonoBehaviour
{
	public string pointsToAdd = "200";
	private void Die()
	{
		NotificationCentre.PostNotification(this, StaticGlobals.AddScore, new Dictionary<string, object>
		{
			{
				"points",
				this.pointsToAdd
			}
		});
	}
}
