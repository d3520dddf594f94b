/*
 * Hides its dfControl when the HideGuiEvent notification arrives.
 */
using UnityEngine;

public class HiddenGUI : MonoBehaviour {

    void Awake() {
        NotificationCentre.AddObserver(this, StaticGlobals.HideGuiEvent);
    }

    void OnHideGUI(Notification not) {
        GetComponent<dfControl>().Hide();
    }

}
