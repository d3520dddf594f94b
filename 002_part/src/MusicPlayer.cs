using UnityEngine;

/// <summary>
/// Sets the music emitter's parameter named by OnMusicEvent's "event" to its "value" (boxed as a
/// float, or as an int when ChangingMusicEvent runs out of values).
/// </summary>
public class MusicPlayer : MonoBehaviour {

    public FMOD_StudioEventEmitter music;

    void Awake() {
        NotificationCentre.AddObserver(this, StaticGlobals.MusicEvent);
    }

    void OnMusicEvent(Notification not) {
        music.getParameter((string)not.data["event"]).setValue(System.Convert.ToSingle(not.data["value"]));
    }
}
