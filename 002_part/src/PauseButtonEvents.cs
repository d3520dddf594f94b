/*
 * Toggles pause from the Menu button or a click, showing or hiding revealPanel through its child
 * tween groups named "Show" and "Hide". StaticGlobals.CanPause gates the Menu button. A press
 * clears it, and it returns when either tween finishes or EnableManualPause arrives;
 * DisableManualPause and the death-start event clear it.
 */
using UnityEngine;

public class PauseButtonEvents : MonoBehaviour {

    private dfButton pauseButton;

    //this is the panel I want to reveal
    public dfControl revealPanel;

    public string pauseSpriteName;
    public string resumeSpriteName;

    public PauseButtonEvents() { }

    public string pause;
    public string unpause;

    private dfTweenGroup hideGroup;
    private dfTweenGroup showGroup;

    public void Start() {

        pauseButton = GetComponent<dfButton>();

        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathStartEvent);
        NotificationCentre.AddObserver(this, StaticGlobals.DisableManualPause);
        NotificationCentre.AddObserver(this, StaticGlobals.EnableManualPause);

        //load our tween groups
        foreach (dfTweenGroup group in revealPanel.GetComponentsInChildren<dfTweenGroup>()) {

            if (group.TweenName == "Show")
                showGroup = group;

            else if (group.TweenName == "Hide")
                hideGroup = group;

        }

        hideGroup.TweenCompleted += Hidden;
        showGroup.TweenCompleted += Shown;

    }

    void OnDisableManualPause() {
        Debug.Log("Disabling");
        StaticGlobals.CanPause = false;
    }

    void OnEnableManualPause() {
        Debug.Log("Enabling");
        StaticGlobals.CanPause = true;
    }


    void OnSlinkiDeathStartEvent() {
        OnDisableManualPause();
    }


    void Hidden(dfTweenPlayableBase sender) {
        StaticGlobals.CanPause = true;
    }

    void Shown(dfTweenPlayableBase sender) {
        StaticGlobals.CanPause = true;
    }

    public void Update() {

        if (Input.GetButtonDown("Menu") && StaticGlobals.CanPause) {   

            // Cleared before the tweens run, so further presses are ignored until Hidden or Shown
            // sets it again.
            StaticGlobals.CanPause = false;

            if (StaticGlobals.IsPaused) {
                Debug.Log("Esc unpausing");

                // Stopping the opposite tween first keeps the two groups from playing at once.
                showGroup.Stop();
                hideGroup.Play();

                Utils.PlayOneShotSound(unpause, this.transform.position);
                StaticGlobals.UnPauseGame(true);
            }
            else {
                Debug.Log("Esc pausing");

                hideGroup.Stop();
                showGroup.Play();

                Utils.PlayOneShotSound(pause, this.transform.position);
                StaticGlobals.PauseGame(true);
            }
        }

    }

    /// <summary>
    /// Unlike Update, a click toggles pause without checking CanPause and without playing the panel
    /// tweens or sounds.
    /// </summary>
    public void OnClick (dfControl control, dfMouseEventArgs mouseEvent) {

        if (StaticGlobals.IsPaused) {
            StaticGlobals.UnPauseGame(true);
        } else {
            StaticGlobals.PauseGame(true);
        }
    }

}
