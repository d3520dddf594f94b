/*
 * Drives the score counter and score popups. On UpdateScoreCounter it reads the level score, posts
 * AddLife for each newly passed multiple of 1000, and restarts a coroutine that eases the label
 * toward the target. On ShowScorePopup it spawns a popup beside itself and gives it a
 * HoveringScore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ScoreGUI : MonoBehaviour {

    public GameObject scorePopup;
    private dfLabel label;
    private float targetScore = 0;
    private float currentScore = 0;
    private float lifeThreshold = 1000;
    private int livesGiven = 0;

    void OnEnable() {

        label = GetComponent<dfLabel>();
        label.Text = "0";

        NotificationCentre.AddObserver(this, StaticGlobals.UpdateScoreCounter);
        NotificationCentre.AddObserver(this, StaticGlobals.ShowScorePopup);

    }

    void OnUpdateScoreCounter(Notification not) {
        targetScore = LevelManager.Instance.LevelInfo.CurrentScore;

        // A score going from 1800 to 3200 gives val 3 against livesGiven 1, so AddLife carries 2
        // lives and livesGiven becomes 3.
        int val = (int) (targetScore/lifeThreshold);
        if (val - livesGiven > 0 ) {
            NotificationCentre.PostNotification(this, "AddLife", new Dictionary<string, object> { 
                { "lives", val - livesGiven } } );
            livesGiven = val;
        }

        StopCoroutine("UpdateScore");
        StartCoroutine("UpdateScore");
    }


    void OnShowScorePopup(Notification not) {
        GameObject popup = Instantiate(scorePopup) as GameObject;
        popup.transform.parent = this.transform.parent;
        popup.AddComponent<HoveringScore> ().StartMoving(not.data["reference"] as GameObject, not.data["points"] as string);
        
    }

    public IEnumerator UpdateScore(){
        while(currentScore <= targetScore) {
            // At 60 fps each frame closes about a sixth of the remaining gap. A target below the
            // current value skips the loop and snaps directly.
            currentScore += (targetScore - currentScore) * 10 * Time.deltaTime;
            label.Text = "" + Math.Round(currentScore, 0);
            yield return null;
        }
        currentScore = targetScore;
        label.Text = "" + targetScore;
        yield return null;
    }



}
