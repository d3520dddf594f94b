/*
 * A dial with evenly spaced steps. Each activation plays a sound, advances the index modulo
 * positions and adds 360/positions degrees to the target x angle. Update moves toward that angle
 * at speed degrees per second.
 */
using UnityEngine;

public class SlotRotation : IActivated
{
    [Range(1,12)]
    public int positions = 3;
    private int currentPosition = 0;
    public int CurrentPosition {get {return currentPosition; }}

    public float speed = 90;
    private Vector3 startingAngles;
    private Vector3 currentAngles;
    private Vector3 newAngles = Vector3.zero;

    public void Awake()
    {
        currentAngles = transform.eulerAngles;
        newAngles = transform.eulerAngles;
        startingAngles = transform.eulerAngles;
    }
        
    public void Update()
    {
        currentAngles = Vector3.MoveTowards(currentAngles, newAngles, speed * Time.deltaTime);
        transform.eulerAngles = currentAngles;
    }
    
    public override void Activate(GameObject activator = null)
    {
		Utils.PlayOneShotSound("event:/Level/OBJT_pipe", transform.position);
        currentPosition = (currentPosition + 1) % positions;
        // The angle keeps growing, by 120 per step with 3 positions, while the index wraps 0, 1,
        // 2, 0.
        newAngles.x += 360f / positions;
    }

    public void ResetRotations()
    {
        // Resetting snaps the target back, so Update turns the dial in reverse to its starting
        // angles.
        newAngles = startingAngles;
        currentPosition = 0;
    }
}
