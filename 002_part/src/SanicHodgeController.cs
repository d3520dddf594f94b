using UnityEngine;
using System.Collections;

/// <summary>
/// The dreaded Sanic Hodge will roll after catching Slinki's scent, and then chase her.
/// </summary>
[RequireComponent(typeof(HealthSystem))]
public class SanicHodgeController : EnemyControllerBase
{
    /// <summary>
    /// The maximum distance the hodge will wander while idle
    /// </summary>
    public float maxDistance;

    /// <summary>
    /// The time while being sanic he will chase slinki
    /// </summary>
    public float rollTime;
    /// <summary>
    /// The maximum distance he will chase slinki
    /// </summary>
    public float maxChaseDistance;

    /// <summary>
    /// The acceleration of the hodge while rolling
    /// </summary>
    public float rotationAcceleration = 2.77f;

    /// <summary>
    /// Sound of the Hodge rolling
    /// </summary>
    public FMOD_StudioEventEmitter roll;

    /// <summary>
    /// Idle sound emitter
    /// </summary>
    public FMOD_StudioEventEmitter idle;

    /// <summary>
    /// Normal mesh of the hedgehod, hidden while it is a ball
    /// </summary>
    public Renderer normalRenderer;

    /// <summary>
    /// The object holding the rendering representation of the sanic mesh, and the transform that is rotated when sanic
    /// </summary>
    public Transform ball;

    /// <summary>
    /// The ball trail game object.  Contains particle systems
    /// </summary>
    public GameObject ballTrail;

    /// <summary>
    /// The axis that the hodge will rotate about
    /// </summary>
    public Transform centerOfMass;

    /// <summary>
    /// X of the spawn point; the wander turning points sit at startX plus or minus maxDistance.
    /// </summary>
    private float startX;
    /// <summary>
    /// Either 1 or -1; flipped each time a wander end point is reached.
    /// </summary>
    private int direction;
    private HealthSystem healthSys;

    // Use this for initialization
    void Start()
    {
        Init();
        healthSys = GetComponent<HealthSystem>();
        startX = transform.position.x;
        direction = 1;
        // With the factor of 100, Slerp's t is clamped to 1 on any normal frame, so this snaps
        // straight to facing right.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction * Vector3.right), Time.deltaTime * 100);
        
        stateFunc = StateWander;
        StartCoroutine(Action());
    }

    /// <summary>
    /// State in which the hedgehod is idle, walking back and forth
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateWander()
    {
        if (idle.getPlaybackState() != FMOD.Studio.PLAYBACK_STATE.PLAYING)
        {
            idle.Play();
        }

        // Signed distance to the current turning point; with startX 10, maxDistance 3 and
        // direction 1 the target is x 13.
        float dist = startX + direction * maxDistance - transform.position.x;
        float dir = Mathf.Sign(dist);
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir * Vector3.right), Time.deltaTime * 100);
        // The 0.2 margin stops the hodge jittering about the end point before it turns.
        if (Mathf.Abs(dist) > 0.2f)
        {
            // Speed is scaled by AIupdateFrequency, matching the rate at which the state function
            // is stepped.
            kinController.horizontalSpeed = dir * kinController.runSpeed * AIupdateFrequency;
        }
        else
        {
            direction = -direction;
        }

        // Vision of slinki is evaluated without the move that was calculated above
        // Which means that slinki should be in the right spot for the hodge by the time his
        // actions for this frame are resolved
        RaycastHit hit;
        if (IsSeeingSlinki(out hit))
        {
            FaceSlinki();
            animator.SetBool("surprise", true);
            // Holds in an empty state until the surprise animation calls EndSurprise.
            stateFunc = RollPrepState;
            idle.Stop();
            Utils.PlayOneShotSound("event:/Hodge/NPCH_surprise", transform.position);
            // Cancels this frame's wander move so the hodge stands still while surprised.
            kinController.horizontalSpeed = 0;
        }
        yield return null;

    }


    /// <summary>
    /// Waiting state; the move to StateRoll comes only from EndSurprise.
    /// </summary>
    private IEnumerator RollPrepState()
    {
        yield return null;
    }

    /// <summary>
    /// Called from the surprise animation to begin rolling.
    /// </summary>
    private void EndSurprise()
    {
        stateFunc = StateRoll;
    }

    /// <summary>
    /// State where the hedgehod chases slinki as a ball
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateRoll()
    {
        float time = Time.time;
        roll.Play();
        
        normalRenderer.enabled = false;
        // The ball child must have a Renderer; the roll, chase and Die all rely on it.
        Renderer rollRenderer = ball.GetComponentInChildren<Renderer>();
        rollRenderer.enabled = true;

        foreach (ParticleSystem system in ballTrail.GetComponentsInChildren<ParticleSystem>())
        {
            system.startSize = 1;
            system.Play();
        }

        // Pointing the health system at the ball renderer lets the mesh it uses be the visible one
        // while rolling.
        healthSys.mesh = rollRenderer;
        float accel = 0;
        Vector3 normalizedSlinkiDir = Vector3.zero;
        while (Time.time - time < rollTime)
        {
            // Accel eases towards rotationAcceleration; at full speed the trail size is 3.5 and
            // the roll volume is 1.
            accel = Mathf.Lerp(accel, rotationAcceleration, AIupdateFrequency*0.5f);
            normalizedSlinkiDir = (slinki.transform.position - transform.position).normalized;
            // Flattened so the hodge only turns on the horizontal plane.
            normalizedSlinkiDir.y = 0;
            foreach (ParticleSystem system in ballTrail.GetComponentsInChildren<ParticleSystem>())
            {
                system.startSize = ((3.5f) * accel) / (rotationAcceleration);
            }
            transform.rotation = Quaternion.LookRotation(normalizedSlinkiDir);
            // The ball spins round the centre of mass in step with the horizontal direction to
            // Slinki; the body itself is not moved here.
            ball.RotateAround(centerOfMass.position, Vector3.forward, normalizedSlinkiDir.x * kinController.runSpeed * accel * AIupdateFrequency);
            roll.setVolume((accel / rotationAcceleration));
            yield return null;
        }


        // Hands the built-up spin over as real horizontal speed for the chase to decay.
        kinController.horizontalSpeed = Mathf.Sign(normalizedSlinkiDir.x) * kinController.runSpeed * accel * AIupdateFrequency;
        stateFunc = StateChase;
    }

    /// <summary>
    /// State where the hedgehod rolls it out, then puts back to normal
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateChase()
    {

        float currentX = transform.position.x;
        float dist = 0;
        // Ends when maxChaseDistance is covered or speed drops to 0.1, whichever comes first.
        while (dist < maxChaseDistance && Mathf.Abs(kinController.horizontalSpeed) > 0.1f)
        {
            // Decays speed each frame; at 60 fps about 1.5 percent is lost per frame.
            kinController.horizontalSpeed = Mathf.Lerp(kinController.horizontalSpeed, 0, 0.9f * Time.deltaTime);
            ball.RotateAround(centerOfMass.position, Vector3.forward, kinController.horizontalSpeed);
            dist = Mathf.Abs(transform.position.x - currentX);
            yield return null;
        }

        kinController.horizontalSpeed = 0;
        animator.SetBool("surprise", false);
        roll.Stop();
        normalRenderer.enabled = true;
        foreach (ParticleSystem system in ballTrail.GetComponentsInChildren<ParticleSystem>())
        {
            system.Stop();
        }
        ball.GetComponentInChildren<Renderer>().enabled = false;
        healthSys.mesh = normalRenderer;

        stateFunc = StateWander;

    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Only a purely sideways contact, such as a wall, cancels horizontal speed; slopes and
        // floors do not.
        if (hit.normal.x != 0 && hit.normal.y == 0)
        {
            kinController.horizontalSpeed = 0;
        }
    }

    void Die()
    {

        // Only when dying as a ball is the normal mesh restored and the trail and roll sound stopped.
        if (ball.GetComponentInChildren<Renderer>().enabled)
        {
            roll.Stop();
            normalRenderer.enabled = true;
            foreach (ParticleSystem system in ballTrail.GetComponentsInChildren<ParticleSystem>())
            {
                system.Stop();
            }
            ball.GetComponentInChildren<Renderer>().enabled = false;
            healthSys.mesh = normalRenderer;
        }
        animator.SetTrigger("death");
        // Halts the Action loop so no state runs after death.
        StopAllCoroutines();
        collider.enabled = false;
        kinController.enabled = false;
    }

    public override void DrawGizmos(Vector3 spawnPoint)
    {
        base.DrawGizmos(spawnPoint);
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(spawnPoint + Vector3.right * maxDistance, 0.5f);
        Gizmos.DrawWireSphere(spawnPoint - Vector3.right * maxDistance, 0.5f);
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(spawnPoint, spawnPoint + Vector3.right * maxChaseDistance);

    }
   
}
