/*
 * Mirrors this component's enabled state onto the attached collider's enabled flag.
 */
using UnityEngine;

public class EnableCollider : MonoBehaviour
{
    private void OnEnable()
    {
        collider.enabled = true;
    }

    private void OnDisable()
    {
        collider.enabled = false;
    }
}
