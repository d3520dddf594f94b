using UnityEngine;

/// <summary>
/// The on-screen text box: OnShowText shows its "text" for "duration" seconds, OnHideText hides it
/// at once. Hidden until the first message.
/// </summary>
public class TextBox : MonoBehaviour {

    public dfLabel label;

    void Awake() {
        NotificationCentre.AddObserver(this, StaticGlobals.ShowTextEvent);
        NotificationCentre.AddObserver(this, StaticGlobals.HideTextEvent);
        label.Hide();
    }

    void OnShowText(Notification not) {
        label.Text = (string)not.data["text"];
        label.Show();
        // A newer message gets its own full duration.
        CancelInvoke("OnHideText");
        Invoke("OnHideText", (float)not.data["duration"]);
    }

    void OnHideText() {
        CancelInvoke("OnHideText");
        label.Hide();
    }
}
