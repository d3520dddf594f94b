using UnityEngine;

/// <summary>
/// The player's input: the "Horizontal"/"Vertical" axes, the "Jump", "Fire1" (charge and throw) and "Fire2"
/// (slingshot) buttons, plus the touch d-pad and jump button. Reads neutral while disabled.
/// </summary>
public class Controls : MonoBehaviour {

    // The touch GUI announces its d-pad and jump button once, at its Start; they are kept for every player
    // spawned after that.
    private static IAxis touchAxis;
    private static IButton touchButton;

    void Awake() {
        NotificationCentre.AddObserver(this, "HorizontalInput");
        NotificationCentre.AddObserver(this, "VerticalInput");
        // A player spawned after the posts takes the sources already in the scene.
        if (!Live(touchAxis)) touchAxis = FindObjectOfType<DpadEvents>();
        if (!Live(touchButton)) touchButton = FindObjectOfType<JumpButtonEvents>();
    }

    void HorizontalInput(Notification n) {
        touchAxis = n.sender as IAxis;
    }

    void VerticalInput(Notification n) {
        touchButton = n.sender as IButton;
    }

    // A destroyed source reads as missing.
    private static bool Live(object source) {
        return (source as Object) != null;
    }

    public float movementPosition {
        get {
            if (!enabled) return 0;
            float touch = Live(touchAxis) ? touchAxis.AxisValue : 0;
            return Mathf.Clamp(touch != 0 ? touch : Input.GetAxis("Horizontal"), -1, 1);
        }
    }

    public float verticalPosition {
        get { return enabled ? Mathf.Clamp(Input.GetAxis("Vertical"), -1, 1) : 0; }
    }

    public bool jumpStay {
        get { return enabled && (Input.GetButton("Jump") || (Live(touchButton) && touchButton.ButtonValue)); }
    }

    public bool slingshotDown {
        get { return enabled && Input.GetButtonDown("Fire2"); }
    }

    public bool chargeHeld {
        get { return enabled && Input.GetButton("Fire1"); }
    }
}
