/*
 * Drives one digit of a flip-style lives display. Each instance shows the digit at digitNumber,
 * counted from the right of the lives count padded to two digits. When that digit changes, it
 * plays turnDown, swaps the text and plays turnUp. Start shows the current lives through the same
 * handler before registering for ChangeLivesEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LivesCounter : MonoBehaviour {

	// Use this for initialization

    public dfTweenComponentBase turnUp;
    public dfTweenComponentBase turnDown;
    public int digitNumber;
    private char newDigit;
    private bool updatingDigit;

	void Start () {

        string notName = StaticGlobals.ChangeLivesEvent;
        var data = new Dictionary<string, object>();
        data.Add("currentLives", LivesManager.Lives);

        OnChangeLives(new Notification(this, notName, data));
        NotificationCentre.AddObserver(this, StaticGlobals.ChangeLivesEvent);
	}
	
	void OnChangeLives (Notification not) {

        string lbl = GetComponent<dfLabel>().Text;
        // With 7 lives the string is "07", so digitNumber 0 picks '7' and digitNumber 1 picks '0'.
        // Counts of 100 or more give three characters, still indexed from the right.
        string ourVal = string.Format("{0:00}", (int)not.data["currentLives"]);
        newDigit = ourVal[ourVal.Length - 1 - digitNumber];
        if (lbl[0] != newDigit) {
            // A running flip reads newDigit only after turnDown ends, so it picks up changes made
            // during turnDown itself; one made during turnUp is written here.
            if (!updatingDigit) {
                StopCoroutine("ChangeLives");
                StartCoroutine("ChangeLives");
            }
            else {
                if (turnUp.IsPlaying) {
                    GetComponent<dfLabel>().Text = newDigit.ToString();
                    turnUp.Play();
                }
            }
        }

	}

    public IEnumerator ChangeLives(){
        updatingDigit = true; 
        turnDown.Play();
        while(turnDown.IsPlaying) {
            yield return null;
        }
        GetComponent<dfLabel>().Text = newDigit.ToString();
        turnUp.Play();
        while(turnUp.IsPlaying) {
            yield return null;
        }

        updatingDigit = false;

    }
}
