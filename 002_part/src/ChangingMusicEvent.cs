/*
 * Each Change call posts a MusicEvent carrying parName and the next entry of values, moving
 * through them in order.
 */
using System.Collections.Generic;
using UnityEngine;
public class ChangingMusicEvent : MonoBehaviour
{
	public string parName;
	public float[] values;
	private int index;
	private void Change()
	{
		if (this.index < this.values.Length)
		{
			NotificationCentre.PostNotification(this, StaticGlobals.MusicEvent, new Dictionary<string, object>
			{
				{
					"value",
					this.values[this.index]
				},
				{
					"event",
					this.parName
				}
			});
			this.index++;
		}
		else
		{
			// Once every value has been sent, or at once if values is empty, each further call
			// sends 0 boxed as an int rather than a float.
			NotificationCentre.PostNotification(this, StaticGlobals.MusicEvent, new Dictionary<string, object>
			{
				{
					"value",
					0
				},
				{
					"event",
					this.parName
				}
			});
		}
	}
}
