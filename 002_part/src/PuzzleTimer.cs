using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a timed puzzle's countdown: OnTimerStart's "value" seconds, in whole seconds down to 0, then
/// hides. A player death ends the puzzle at once, and the countdown with it.
/// </summary>
public class PuzzleTimer : MonoBehaviour {

    public dfLabel label;

    void Awake() {
        NotificationCentre.AddObserver(this, StaticGlobals.TimerEvent);
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
        label.Hide();
    }

    void OnTimerStart(Notification not) {
        StopCoroutine("CountDown");
        StartCoroutine("CountDown", (float)not.data["value"]);
    }

    IEnumerator CountDown(float seconds) {
        label.Show();
        // Scaled time, so the count stands still while the game is paused.
        for (float left = seconds; left > 0; left -= Time.deltaTime) {
            label.Text = Mathf.CeilToInt(left).ToString();
            yield return null;
        }
        label.Text = "0";
        label.Hide();
    }

    void OnSlinkiDeath() {
        StopCoroutine("CountDown");
        label.Hide();
    }
}
