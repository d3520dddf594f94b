using UnityEngine;

public class Vibrate : MonoBehaviour
{
    public float shakeIntensity = 1;
    public float shakeFrequency = 32;
    private float lastOffset;

    public void Update()
    {
        Vector3 tmp = transform.position;
        Vector3 pos = tmp;
        // Last frame's offset is taken back as the new one is added, so the object shakes around
        // where it would otherwise be.
        float offset = Mathf.Sin(Time.timeSinceLevelLoad * shakeFrequency) * shakeIntensity;
        pos.y += offset - lastOffset;
        lastOffset = offset;
        transform.position = pos;
    }
}
