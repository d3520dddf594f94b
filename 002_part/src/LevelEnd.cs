/*
 * Hides the GUI, then waits one second in a coroutine before posting the level-complete
 * notification.
 */
using UnityEngine;
using System.Collections;

public class LevelEnd : MonoBehaviour {
	void ProcessNextLevel() {
		NotificationCentre.PostNotification(null, StaticGlobals.HideGuiEvent);
		StartCoroutine(WaitABit(1.0f));
	}

	IEnumerator WaitABit(float duration) {
		yield return new WaitForSeconds(duration);
		NotificationCentre.PostNotification(null, StaticGlobals.LevelComplete);
		yield return null;
	}
}
