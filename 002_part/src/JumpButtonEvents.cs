/*
 * Exposes a held on-screen jump button as a boolean and posts VerticalInput at Start. Each Update
 * clears pressed, and each ButtonHeld event sets it again.
 */
using UnityEngine;

public class JumpButtonEvents : MonoBehaviour, IButton {

    private  bool pressed;

    public dfContinuousButton jumpButton;

    public bool ButtonValue { get { return pressed; } }

    void Start() {
        NotificationCentre.PostNotification(this, "VerticalInput");
        jumpButton.ButtonHeld += jumpButton_ButtonHeld;
    }

    void jumpButton_ButtonHeld(dfControl control, dfMouseEventArgs mouseEvent) {

        pressed = true;
    }

    void Update() {

        pressed = false;
    }
}
