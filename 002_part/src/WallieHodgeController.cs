using UnityEngine;
using System.Collections;

/// <summary>
/// A wallie hodge will stay in the wall until slinki gets too close, then 
/// go into suprise mode, and then it will go into the ground again.
/// </summary>
[RequireComponent(typeof(FMOD_StudioEventEmitter))]
[RequireComponent(typeof(HealthSystem))]
public class WallieHodgeController : EnemyControllerBase
{
    /// <summary>
    /// Idle sound emitter
    /// </summary>
	public FMOD_StudioEventEmitter idle;

    /// <summary>
    /// How long the hodge stays surprised before it can retract
    /// </summary>
    public float spikeTime = 5;

    /// <summary>
    /// How far slinki has to be before the hodge can retract
    /// </summary>
    public float safeDistance = 20;

    private HealthSystem healthSys;

    // Use this for initialization
    void Start()
    {
        Init();
        healthSys = GetComponent<HealthSystem>();
        stateFunc = StateWander;
        StartCoroutine(Action());
    }


    /// <summary>
    /// State where they are just waiting for Slinki to get close
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
	public IEnumerator StateWander()
    {
        if (idle.getPlaybackState() != FMOD.Studio.PLAYBACK_STATE.PLAYING)
        {
            idle.Play();
        }

        RaycastHit hit;
        if (IsSeeingSlinki(out hit))
        {
            animator.SetBool("surprise", true);
            stateFunc = StateWall;
            idle.Stop();
            Utils.PlayOneShotSound("event:/Hodge/NPCH_surprise", transform.position);
        }
        yield return null;

    }

	/// <summary>
	/// Called by the surprise animation; the wall state ends by time and distance alone.
	/// </summary>
	void EndSurprise()
    {

    }

    /// <summary>
    /// called by animation frame to play sound of spikes going up
    /// </summary>
    void SpikeUp()
    {
        Utils.PlayOneShotSound("event:/Hodge/NPCH_spike_up", transform.position);
    }

    /// <summary>
    /// called by animation frame to play sound of spikes going down
    /// </summary>
    void SpikeDown()
    {
        Utils.PlayOneShotSound("event:/Hodge/NPCH_spike_down", transform.position);
    }

    /// <summary>
    /// State where hedge stays surprised until enough time elapses and slinki is far enough away.
    /// </summary>
    /// <returns>Boilerplate coroutine code</returns>
    public IEnumerator StateWall()
    {

        float time = Time.time;
        // Spikes out means no damage can be taken.
        healthSys.godMode = true;
        // Stays out until spikeTime has passed and Slinki is at least safeDistance away.
        while (Time.time - time < spikeTime || Vector3.Distance(slinki.transform.position, transform.position) < safeDistance)
        {
            yield return null;
        }

        animator.SetBool("surprise", false);
        healthSys.godMode = false;
        stateFunc = StateWander;
    }

    void Die()
    {
        StopAllCoroutines();
        // Freezes the pose instead of playing a death animation.
        animator.enabled = false;
        collider.enabled = false;
        kinController.enabled = false;
    }
}
