/*
 * A pickup that grants one extra life through an "AddLife" notification, and removes itself in
 * Hardcore mode.
 */
using UnityEngine;

public class ItemLife : Item {
	public void Start() {
		if(StaticGlobals.GetCurrentGameSession().mode == StaticGlobals.GameMode.Hardcore)
			Destroy(gameObject);
	}

	public override void Collect() {
		NotificationCentre.PostNotification(this, "AddLife", new System.Collections.Generic.Dictionary<string,object>(){{"lives", 1}});
	}
}
