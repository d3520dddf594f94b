using UnityEngine;
using System.Collections;

/// <summary>
/// A ShorgPriser will camouflage itself in the environment until slinki gets close.
/// Then it will jump at slinki, hitting her.
/// </summary>
[RequireComponent(typeof(FMOD_StudioEventEmitter))]
public class ShorgpriserController : EnemyControllerBase
{
    /// <summary>
    /// Collision layer geometry, used for placement after jump
    /// </summary>
	public LayerMask collisionLayer;

    /// <summary>
    /// Collider boxes that represent his head to be hit
    /// </summary>
	public Collider[] hitBoxes;

    /// <summary>
    /// Speed in which he cloaks and decloaks
    /// </summary>
	public float cloakSpeed = 5;

    /// <summary>
    /// Idle sound emitter.
    /// </summary>
	public FMOD_StudioEventEmitter idle;

    private Renderer rend;
    private Collider[] boxes;
    private bool hurt;
    private HealthSystem health;
    private bool hit;

    // Use this for initialization
    void Start()
    {
        Init();

        FaceSlinki();

        health = GetComponent<HealthSystem>();

        rend = GetComponentInChildren<Renderer>();
        // Tints with the level's camo pattern so the cloaked shorg blends into that level's
        // ground.
        rend.material.SetTexture("_TintRamp", LevelManager.Instance.LevelInfo.camoPattern);

        stateFunc = StateAmbush;
        // Started by name so DeCloak can stop it with StopCoroutine by string.
        StartCoroutine("Cloak");

        // Damage is only let through in NotHurt, after the shorg has been struck in the open.
        health.godMode = true; // he cannot take damage while cloaked / ambushing

        StartCoroutine(Action());

    }

    IEnumerator Cloak()
    {
        // Cloak and DeCloak stop each other, so only one drives _TintFactor at a time.
        StopCoroutine("DeCloak");
        // The loop tests the material value written last frame, so it runs until the factor falls
        // below -1, then settles at 0.
        for (float x = 1; rend.material.GetFloat("_TintFactor") > -1; x -= cloakSpeed * Time.deltaTime)
        {
            rend.material.SetFloat("_TintFactor", x);
            yield return null;
        }
        rend.material.SetFloat("_TintFactor", 0);

    }

    IEnumerator DeCloak()
    {
        StopCoroutine("Cloak");
        // Runs until the written factor reaches 1; the factor is then pinned at exactly 1.
        for (float x = 0; rend.material.GetFloat("_TintFactor") < 1; x += cloakSpeed * Time.deltaTime)
        {
            rend.material.SetFloat("_TintFactor", x);
            yield return null;
        }
        rend.material.SetFloat("_TintFactor", 1);

    }

    /// <summary>
    /// Rising state of jumping. Goes up while rising.
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    IEnumerator StateAirborne()
    {
        // Hands over to falling once upward speed has run out.
        if (kinController.verticalSpeed <= 0)
        {
            animator.SetInteger("jump", 2);
            stateFunc = StateDescending;
        }
        yield return null;
    }

    /// <summary>
    /// State for the part where the shorg falls.  Will have animation 2 in the animator.
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    IEnumerator StateDescending()
    {
        while (!kinController.isGrounded)
        {
            yield return null;
        }

        // Jump value 3 is the landing animation; StateWait holds until it calls DoneLanding.
        animator.SetInteger("jump", 3);
        stateFunc = StateWait;
    }

    /// <summary>
    /// Called after dive is done.
    /// </summary>
    void GotoHiding()
    {
        // Resets the hurt flag so the next flop lasts its full 3 seconds again.
        hurt = false;
        health.godMode = true;
        
        // Head hit boxes are off while hidden and turned back on in StateHide before surfacing.
        foreach (Collider collider in hitBoxes)
        {
            collider.enabled = false;
        }
        
        stateFunc = StateHide;
    }

    /// <summary>
    /// Kept incase we need it in the future
    /// </summary>
	void DoneDiving()
    {
    }

    /// <summary>
    /// Called after submerging animation is done
    /// </summary>
    private void DoneSubmerging()
    {
        GotoHiding();
    }

    /// <summary>
    /// Sets up velocities during dive.
    /// </summary>
    private void MidDive()
    {
        // Stops sideways drift before cloaking mid-dive.
        kinController.horizontalSpeed = 0;
        StartCoroutine("Cloak");
    }

    /// <summary>
    /// Waits until there is ground behind slinki to pop out of again
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    IEnumerator StateHide()
    {
        Vector3 rayOrigin;
        RaycastHit hitInfo;
        do
        {
            // Probes a point visionRange behind Slinki and 5 units up; the 7-unit ray therefore
            // reaches 2 units below her.
            rayOrigin = slinki.transform.position + (-1 * slinki.transform.forward * visionRange) + new Vector3(0, 5f, 0);
            Debug.DrawRay(rayOrigin, Vector3.down * 7, Color.blue, 5);
            Debug.DrawRay(slinki.transform.position, Vector3.down * 7, Color.green, 5);
            yield return null;
        } while (!Physics.Raycast(rayOrigin, Vector3.down, out hitInfo, 7f, (int)collisionLayer ) && Vector3.Distance(transform.position, slinki.transform.position) < visionRange * 2 );

        // Hits only count if Slinki is still near; otherwise the shorg resurfaces where it dived.
        if (Vector3.Distance(transform.position, slinki.transform.position) < visionRange * 2)
        {
            transform.position = hitInfo.point;
        }

        foreach (Collider collider in hitBoxes)
        {
            collider.enabled = true;
        }

        // A one-second pause before the pop-up so Slinki has time to react.
        yield return new WaitForSeconds(1);

        FaceSlinki();
        animator.SetInteger("jump", 5);
        // Jump value 5 plays the emerge; StateWait holds until an animation event moves the state
        // on.
        stateFunc = StateWait;
        
    }

    /// <summary>
    /// State that pops up from the under the terrain and ballistically jumps at slinki
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    IEnumerator StateAttack()
    {

        Vector3 dir = slinkiDirection;
        // Only the sign of dir.x is used to face left or right.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir.x * Vector3.right), Time.deltaTime * 100);
        Utils.PlayOneShotSound("event:/Shorg/NPCS_jump", transform.position);
        animator.SetInteger("jump", 1);
        kinController.verticalSpeed = kinController.jump;
        // Horizontal speed is capped at runSpeed, so a close Slinki is not overshot.
        kinController.horizontalSpeed = dir.x * Mathf.Min(Mathf.Abs(slinkiDirectionNonNorm.x), kinController.runSpeed);
        stateFunc = StateAirborne;
        yield return null;
    }

    /// <summary>
    /// Active camouflaged state where shorg waits for slinki to get close enough to attack
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateAmbush()
    {
        animator.SetInteger("jump", 0);
        if (idle.getPlaybackState() != FMOD.Studio.PLAYBACK_STATE.PLAYING)
        {
            idle.Play();
        }

        RaycastHit hit;
        if (IsSeeingSlinki(out hit))
        {
            StartCoroutine("DeCloak");

            stateFunc = StateAttack;
            idle.Stop();
        }
        yield return null;
    }

    /// <summary>
    /// Rolling state in which the shorg flaps to get back on his feet for 3 seconds.
    /// If he is hurt while flapping, he stops flapping early
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    IEnumerator StateFlopping()
    {
        kinController.verticalSpeed = 0;
        kinController.horizontalSpeed = 0;

        float time = Time.time;

        // Being hurt cuts the 3-second flop short.
        while (Time.time - time < 3.0f && !hurt)
        {
            yield return null;
        }

        animator.SetTrigger("unhit");

        stateFunc = StateWait;
        // Cleared so StateWait does not send the shorg straight back into flopping.
        hit = false;
    }

    /// <summary>
    /// Waits until hit state is ended to start moving again
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    IEnumerator StateWait()
    {
        // Only a pending hit interrupts the wait; otherwise an animation event moves the state on.
        if (hit)
        {
            stateFunc = StateFlopping;

        }
        yield return null;
    }

    private void DoneLanding()
    {
        stateFunc = StateAmbush;
    }

    /// <summary>
    /// A non-damaging strike opens him to damage and knocks him over.
    /// </summary>
    private void NotHurt()
    {
        hit = true;
        health.godMode = false;
        StartCoroutine("DeCloak");
        idle.Stop();
        animator.SetTrigger("hit");
        stateFunc = StateFlopping;
    }

    private void Hurt()
    {
        hurt = true;
    }

    /// <summary>
    /// Called when his hit points are used up
    /// </summary>
    void Die()
    {
        StopAllCoroutines();
        animator.SetTrigger("death");
        // Decloaks so the corpse is visible even if it died while camouflaged.
        StartCoroutine("DeCloak");
        collider.enabled = false;
        kinController.enabled = false;
    }
}
