/*
 * Splash screen that loads "Start Screen" when its tween group finishes or when Menu, Fire1 or
 * Fire2 is pressed.
 */
using UnityEngine;

public class Logos : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Requires a dfTweenGroup on the same object.
        this.GetComponent<dfTweenGroup>().TweenCompleted += OnTweenCompleted;
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetButtonDown("Menu") || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2")) {
            SkipSplash();
        }
	}

    public void OnTweenCompleted(dfTweenPlayableBase sender) {
        Debug.Log("Logos ended");
        SkipSplash();
    }

    void SkipSplash() {
        Application.LoadLevel("Start Screen");
    }
}
