/*
 * While its control is visible, releasing Space resets the session's lives to
 * LivesManager.defaultLives, saves the session and reloads the current level.
 */
using UnityEngine;

public class TestingTryAgain : MonoBehaviour {

    private dfControl control;

    public void Awake() {

        Destroy(this.gameObject);
        control = GetComponent<dfControl>();

    }

    public void Update() {

        if(control.IsVisible && Input.GetKeyUp(KeyCode.Space)) {
            Debug.Log("Reseting lives and reloading level");
            StaticGlobals.GetCurrentGameSession().livesRemaining = LivesManager.defaultLives;
            StaticGlobals.SaveCurrentGameSession();
            StaticGlobals.ReloadCurrentLevel();
        }
    }

}
