/*
 * When LevelComplete arrives, reveals the stats panel and counts the scores into the total. It
 * first reads the scores and saves the level results, then drains the time bonus into the total
 * over three seconds, then does the same with the level score. An FMOD emitter's "Counted"
 * parameter and playback follow along, and the sequence ends with StaticGlobals.EndLevel.
 */
using UnityEngine;
using System.Collections;
using System;

public class EndLevelStats : MonoBehaviour {

    public dfLabel TimeBonusLabel;
    public dfLabel LevelScoreLabel;
    public dfLabel TotalScoreLabel;
    public FMOD_StudioEventEmitter points;

    /// <summary>
    /// These are snapshots taken at the start of ScoresAnim and read by the interpolation
    /// callbacks.
    /// </summary>
    private float levelScore;
    private float timeBonus;
    private float prevTotal;


    void Awake() {
        NotificationCentre.AddObserver(this, StaticGlobals.LevelComplete);

        //in the beginning, hide the UI
        GetComponent<dfControl>().IsVisible = false;
    }


    void Update() {
    }

    void OnLevelComplete(Notification not) {
        GetComponent<dfControl>().IsVisible = true;
        StartCoroutine(ScoresAnim());
    }

    IEnumerator ScoresAnim() {

        levelScore = LevelManager.Instance.LevelInfo.CurrentScore;
        timeBonus = LevelManager.Instance.LevelInfo.GetTimeBonus();
        prevTotal = StaticGlobals.GetCurrentGameSession().cummulativeScore;
        StaticGlobals.SaveLevelResults(LevelManager.Instance.LevelInfo);

        //set default texts
        TimeBonusLabel.Text = "" + timeBonus;
        LevelScoreLabel.Text = "" + LevelManager.Instance.LevelInfo.CurrentScore;
        TotalScoreLabel.Text = "" + prevTotal;

        yield return new WaitForSeconds(2.0f);

        points.getParameter("Counted").setValue(0.0f);
        // Sound starts here only when there is a bonus. With no bonus but a positive level score,
        // it starts before the second count instead.
        if(timeBonus > 0)
            points.Play();

        yield return StartCoroutine(Utils.InterpolateAction(AddTimeBonus, 3.0f));
        TimeBonusLabel.Text = "" + 0;
        TotalScoreLabel.Text = "" + (prevTotal + timeBonus);

        // A zero level score jumps the parameter to 0.6 at once, the same value set after a normal
        // count.
        if(levelScore == 0) {
            points.getParameter("Counted").setValue(0.6f);
        }
        else if (timeBonus == 0 && levelScore > 0) {
            points.Play();
        }
        yield return StartCoroutine(Utils.InterpolateAction(AddLevelScore, 3.0f));
        TimeBonusLabel.Text = "" + 0;
        LevelScoreLabel.Text = "" + 0;
        TotalScoreLabel.Text = "" + (prevTotal + timeBonus + levelScore);
        points.getParameter("Counted").setValue(0.6f);

        yield return new WaitForSeconds(4.0f);
        
        yield return null;

        // With non-negative scores, this holds exactly when one of the Play calls above ran.
        if (timeBonus + levelScore > 0)
            points.Stop();

        StaticGlobals.EndLevel();

    }

    private void AddTimeBonus(float interpolationFactor) {
      // One label counts down while the total counts up. With timeBonus 500 and factor 0.25, the
      // bonus shows 375 and the total shows prevTotal plus 125.
      TimeBonusLabel.Text = "" + Math.Floor(Lerp(0, timeBonus, 1.0f - interpolationFactor));
      TotalScoreLabel.Text = "" + ( prevTotal + Math.Floor(Lerp(0, timeBonus, interpolationFactor)) );
    
    }

    private void AddLevelScore(float interpolationFactor) {
      LevelScoreLabel.Text = "" + Math.Floor(Lerp(0, levelScore, 1.0f - interpolationFactor));
      TotalScoreLabel.Text = "" + (prevTotal + timeBonus  + Math.Floor(Lerp(0, levelScore, interpolationFactor)));
    }

    private double Lerp(double start, double end, double value) {
        return ((1.0 - value) * start + value * end);
    }

}
