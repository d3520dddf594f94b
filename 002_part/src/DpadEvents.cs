/*
 * Turns two held on-screen buttons into a horizontal axis value of -1, 0 or 1, and posts a
 * HorizontalInput notification once at Start.
 */
using UnityEngine;

public class DpadEvents : MonoBehaviour, IAxis {

    private int moveDir = 0;

    public dfContinuousButton leftButton;
    public dfContinuousButton rightButton;

    public float AxisValue { get { return (float) moveDir; } }


    void Start() {
        NotificationCentre.PostNotification(this, "HorizontalInput");

        rightButton.ButtonHeld += rightButton_ButtonHeld;
        leftButton.ButtonHeld += leftButton_ButtonHeld;
    }

    void rightButton_ButtonHeld(dfControl control, dfMouseEventArgs mouseEvent) {

        moveDir = 1;
    }

    void leftButton_ButtonHeld(dfControl control, dfMouseEventArgs mouseEvent) {

        moveDir = -1;
    }


    void Update() {

        // Cleared every frame, so a direction lasts only while ButtonHeld keeps setting it again.
        moveDir = 0;
    }
}
