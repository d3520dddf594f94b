/*
 * Controls a group of running beartoise children: it starts or stops their particle trails. When
 * Slinki dies, which it hears through the notification centre, the trails stop and each child's
 * RunningBeartoiseController is told to clean up.
 */
using UnityEngine;

/// <summary>
/// Turns on the trails and sets the beartoises to chase slinki
/// </summary>
public class RunningBeartoiseCrowdController : MonoBehaviour {
	// Use this for initialization
	void Start () {
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
	}

    void StartTrail()
    {
        foreach (Transform child in transform)
        {
            if (child.particleSystem != null)
            {
                child.particleSystem.Play();
            }
        }

    }

    void StopBeartoises()
    {
        StopTrail();
        // Sends Stop to every component on this object and all its descendants, while StopTrail
        // only reaches direct children.
        BroadcastMessage("Stop");
    }

    void StopTrail()
    {
        foreach (Transform child in transform)
        {
            if (child.particleSystem != null)
            {
                child.particleSystem.Stop();
            }
        }

    }

    void OnSlinkiDeath() {
        StopTrail();
        foreach (Transform child in transform)
        {
            RunningBeartoiseController bear = child.GetComponent<RunningBeartoiseController>();
            if (bear != null)
                bear.CleanUp();
        }
    }
}
