using UnityEngine;

/// <summary>
/// Something FollowSlinki will follow the current slinki controller
/// </summary>
public class FollowSlinki : MonoBehaviour {
	// Use this for initialization
	void Start () {
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiSpawnEvent);
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
        // Disabled until a spawn event, since Slinki may not exist yet.
        enabled = false;
	}

    void OnSlinkiDeath()
    {
        enabled = false;
    }

    void OnSlinkiSpawn()
    {
        enabled = true;
    }

	// Update is called once per frame
	void Update () {
        // Follows exactly with no offset or smoothing.
        transform.position = StaticGlobals.Slinki.transform.position;
	}
}
