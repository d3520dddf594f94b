/*
 * Hides its control in Awake and registers for SlinkiNoMoreLives. OnGameOver shows the control,
 * plays showG and loads the Logos scene four seconds later.
 */
using UnityEngine;

public class GameoverScreen : MonoBehaviour {


    public dfTweenGroup showG;

	// Use this for initialization
	void Awake () {

        GetComponent<dfControl>().IsVisible = false;
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiNoMoreLives);

	}

    public void OnGameOver () {

        GetComponent<dfControl>().IsVisible = true;
        showG.Play();
        Invoke("ResetGame", 4.0f);
	}

    private void ResetGame () {
        StaticGlobals.LoadLevel("Logos");
    }
}
