using UnityEngine;
using System.Collections;

public class SnoreBeartoiseController : EnemyControllerBase {
    public FMOD_StudioEventEmitter idle;
    public FMOD_StudioEventEmitter run;
    public Collider bellyShield;

    /// <summary>
    /// True while Slinki has been seen in front during guarding.
    /// </summary>
    private bool seen;
    private HealthSystem health;

	// Use this for initialization
	void Start () {
        Init();
        health = GetComponent<HealthSystem>();
        FaceSlinki();

        stateFunc = StateIdle;
        idle.Play();
        StartCoroutine(Action());
	}

    void Update()
    {
        // Drives the walk or run blend from current horizontal speed.
        animator.SetFloat("movement", Mathf.Abs(kinController.horizontalSpeed));
    }
	
	/// <summary>
	/// State where beartoise idles until slinki gets too close
	/// </summary>
	/// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateIdle()
    {
        if (idle.getPlaybackState() != FMOD.Studio.PLAYBACK_STATE.PLAYING)
        {
            idle.Play();
        }

        RaycastHit hit;
        if (IsSeeingSlinki(out hit))
        {
            seen = true;
            animator.SetBool("hunker", true);
            idle.Stop();
            stateFunc = StateGuard;
        }
        yield return null;
    }

	/// <summary>
	/// State where beartoise will hold for a moment, then chase if slinki maintains proximity
	/// </summary>
	/// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateGuard()
    {
        Vector3 vec = transform.position - slinki.transform.position;
        vec.y = 0;

        RaycastHit hit;
        bool seeingSlinki = IsSeeingSlinki(out hit);

        // A negative dot means Slinki is in front of the beartoise.
        float dot = Vector3.Dot(vec.normalized, transform.forward);

        if (seeingSlinki && dot < 0)
        {
            seen = true;
        }
        else if (seen)
        {
            // Leaves guarding once Slinki is out of view or has got behind it.
            if (!seeingSlinki || dot > 0)
            {
                seen = false;
                // Waits in an empty state until SurpriseEnd returns to guarding.
                stateFunc = WaitState;
                animator.SetBool("hunker", false);
            }
        }
    yield return null;
	}
	
	/// <summary>
	/// empty state used to wait for animation to finish for now
	/// </summary>
    IEnumerator WaitState()
    {
        yield return null;
    }

	/// <summary>
	/// Beartoise chases slinki until she gets close enough
	/// </summary>
	/// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateChase()
    {
        run.Play();
        // Cannot be hurt while charging; damage only returns once grounded.
        health.godMode = true;
        // Charges until within 5 units, then jumps.
        while (Vector3.Distance(slinki.transform.position, transform.position) > 5)
        {
            FaceSlinki();
            // With the factor of 50, Lerp's t reaches 1 near 50 fps, so speed is close to a snap
            // to runSpeed.
            kinController.horizontalSpeed = Mathf.Lerp(kinController.horizontalSpeed, Mathf.Sign(slinkiDirection.x) * kinController.runSpeed, Time.deltaTime * 50);
            yield return null;
        }

        run.Stop();
        stateFunc = StateJump;
    }

	/// <summary>
	/// Beartoise jumps at slinki, and slinki better hope she can jump over it!
	/// or get ON TOP of it in which case it becomes a spike ball.
	/// </summary>
	/// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateJump()
    {
        animator.SetBool("falling", true);
        animator.SetTrigger("cry");

        kinController.verticalSpeed = kinController.jump;
        while (!kinController.isGrounded)
        {
            yield return null;
        }
        animator.SetBool("falling", false);
        kinController.horizontalSpeed = 0;
        stateFunc = StateGrounded;
    }


	/// <summary>
	/// Beartoise rolls it out for a moment, on the ground
	/// </summary>
	/// <returns>Boilerplate coroutine code</returns>
    private IEnumerator StateGrounded()
    {
        idle.Play();
        health.godMode = false;
        float time = Time.time;
        // The belly shield is dropped for 3 seconds, the window in which the beartoise can be hit.
        bellyShield.enabled = false;
        while (Time.time - time < 3)
        {
            yield return null;
        }

        bellyShield.enabled = true;

        FaceSlinki();
        Utils.PlayOneShotSound("event:/Beartoise/NPCB_jump", transform.position);
        animator.SetTrigger("rise");
        // Waits for the rise animation, which calls Standing to return to idle.
        stateFunc = StateWait;
    }

	/// <summary>
	/// Waits until animation is over before going back to the idle loop
	/// </summary>
    private IEnumerator StateWait()
    {
        yield return null;
    }

    void Standing()
    {
        stateFunc = StateIdle;
    }

	/// <summary>
	/// Goes into chase state if at last health point, else stays in the rolling state
	/// </summary>
    void Hurt()
    {
		// Reads HP as it stands when Hurt is received; at 1 or less the beartoise charges.
		if ( GetComponent<HealthSystem>().currentHp <= 1 ) {
        	stateFunc = StateChase;
		}
    }

    private void PlaySurpriseSound()
    {
        Utils.PlayOneShotSound("event:/Beartoise/NPCB_surprise", transform.position);
    }

    private void PlayJumpSound()
    {
        Utils.PlayOneShotSound("event:/Beartoise/NPCB_jump", transform.position);
    }

    private void SurpriseEnd()
    {
        // Returns to guarding only if it left guard; a chase or jump in progress is not cut off.
        if (stateFunc == WaitState)
        {
            stateFunc = StateGuard;
        }
        animator.SetBool("hunker", true);
    }

    private void Turn()
    {
        FaceSlinki();
    }

    private void PlayHunkerSound()
    {
        Utils.PlayOneShotSound("event:/Beartoise/NPCB_hunker", transform.position);
    }

    private void PlayFallSound()
    {
        Utils.PlayOneShotSound("event:/Beartoise/NPCB_fall", transform.position);
    }

    void Die()
    {
        StopAllCoroutines();
        animator.SetTrigger("death");
        collider.enabled = false;
        kinController.enabled = false;
    }
}
