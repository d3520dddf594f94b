using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's lives, kept in the current game session's livesRemaining. "AddLife" adds its "lives"
/// count (negative for a life lost); each change is saved and posted as OnChangeLives.
/// </summary>
public class LivesManager : MonoBehaviour {

	public const int defaultLives = 3;

	public static int Lives {
		get { return StaticGlobals.GetCurrentGameSession().livesRemaining; }
	}

	void Awake() {
		// A session left without lives by a game over starts its next level with the default count.
		if (Lives <= 0)
			ChangeLives(defaultLives - Lives);
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiLoseLife);
	}

	void AddLife(Notification not) {
		ChangeLives((int)not.data["lives"]);
	}

	private void ChangeLives(int count) {
		StaticGlobals.GetCurrentGameSession().livesRemaining += count;
		StaticGlobals.SaveCurrentGameSession();
		NotificationCentre.PostNotification(this, StaticGlobals.ChangeLivesEvent, new Dictionary<string, object> {
			{ "currentLives", Lives } });
	}
}
