using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a posted notification carries to its observers' (Notification not) handlers.
/// </summary>
public class Notification {
	public Component sender;
	public string name;
	public Dictionary<string, object> data;

	public Notification(Component sender, string name, Dictionary<string, object> data) {
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}
