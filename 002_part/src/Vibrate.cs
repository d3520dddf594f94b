using UnityEngine;

public class Vibrate : MonoBehaviour
{
    public float shakeIntensity = 1;
    public float shakeFrequency = 32;

    public void Update()
    {
        Vector3 tmp = transform.position;
        Vector3 pos = tmp;
        // The sine offset is added to the current position each frame without removing the last
        // one, so the object drifts with the running sum of the wave.
        pos.y += (Mathf.Sin(Time.timeSinceLevelLoad * shakeFrequency) * shakeIntensity);
        transform.position = pos;
    }
}
