/*
 * Spins the object about direction by speed degrees per second, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotateTransform : MonoBehaviour
{
    public Space relativeTo;
    public Vector3 direction = Vector3.forward;
    public float speed = 0.1f;

    private void Update()
    {
        transform.Rotate(direction, speed * Time.deltaTime, relativeTo);
    }
}
