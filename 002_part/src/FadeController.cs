/*
 * Registers for four fade notifications and has one handler per fade, each of which plays the
 * matching tween. A tween left unassigned fails when its handler runs.
 */
using UnityEngine;

public class FadeController : MonoBehaviour {

    public dfTweenPlayableBase fadeIn;
    public dfTweenPlayableBase fadeOut;
    public dfTweenPlayableBase fadeInPartial;
    public dfTweenPlayableBase fadeOutPartial;

    void Awake() {
        NotificationCentre.AddObserver(this, StaticGlobals.FadeInEvent);
        NotificationCentre.AddObserver(this, StaticGlobals.FadeOutEvent);
        NotificationCentre.AddObserver(this, StaticGlobals.FadeInPartialEvent);
        NotificationCentre.AddObserver(this, StaticGlobals.FadeOutPartialEvent);
    }

    void OnFadeIn() {
        fadeIn.Play();
    }

    void OnFadeOut() {
        fadeOut.Play();
    }

    void OnFadeInPartial() {
        fadeInPartial.Play();
    }

    void OnFadeOutPartial() {
        fadeOutPartial.Play();
    }
}
