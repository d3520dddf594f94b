using UnityEngine;

/// <summary>
/// Shows the player's health as "current/max" on each OnSlinkiHealthChange (both boxed as floats), and the new
/// player's when a spawn ends.
/// </summary>
public class HealthCounter : MonoBehaviour {

    public dfLabel label;

    void Awake() {
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiHealthChange);
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiSpawnEndEvent);
    }

    void OnSlinkiHealthChange(Notification not) {
        // HealthSystem lets health fall below zero (InstantDeath); that shows as 0.
        float current = Mathf.Max(0f, (float)not.data["currentHealth"]);
        label.Text = current + "/" + (float)not.data["maxHealth"];
    }

    void OnSlinkiSpawnEnd() {
        var health = StaticGlobals.Slinki.GetComponent<HealthSystem>();
        label.Text = health.currentHp + "/" + health.maxHp;
    }
}
