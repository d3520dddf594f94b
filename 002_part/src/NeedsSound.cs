/*
 * Holds a list of sound names and marks the object with a scalable editor icon.
 */
using UnityEngine;

public class NeedsSound : MonoBehaviour {

    public string[] sounds;

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Needs Sound.png", true);
    }
}
