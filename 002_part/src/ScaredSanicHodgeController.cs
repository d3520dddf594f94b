using UnityEngine;
using System.Collections;

/// <summary>
/// Hodge gets surprised when seeing slinki, and then keeps making scared sounds
/// </summary>
[RequireComponent(typeof(FMOD_StudioEventEmitter))]
public class ScaredSanicHodgeController : EnemyControllerBase
{
    /// <summary>
    /// Sound emitter for the hodge's idle state.
    /// </summary>
    public FMOD_StudioEventEmitter idle;

    // Use this for initialization
    void Start()
    {

        Init();
        
        // Faces Slinki at start, since this hodge never wanders or turns otherwise.
        FaceSlinki();

        stateFunc = StateWander;
        StartCoroutine(Action());
    }

    /// <summary>
    /// Hodge idles until seeing slinki, then gets surprised
    /// </summary>
	public IEnumerator StateWander()
    {
        if (idle.getPlaybackState() != FMOD.Studio.PLAYBACK_STATE.PLAYING)
        {
            idle.Play();
        }

        RaycastHit hit;
        if (IsSeeingSlinki(out hit))
        {
            FaceSlinki();
            animator.SetBool("surprise", true);
            // Parks in an empty state; the surprise animation then calls EndSurprise.
            stateFunc = RollPrepState;
            idle.Stop();
            Utils.PlayOneShotSound("event:/Hodge/NPCH_surprise", transform.position);
            kinController.horizontalSpeed = 0;
        }
        yield return null;

    }


    /// <summary>
    /// Empty state; the hodge stays here for good, making scared sounds by Invoke.
    /// </summary>
    private IEnumerator RollPrepState()
    {
        yield return null;
    }

    private void Scared()
    {
        Utils.PlayOneShotSound("event:/Hodge/NPCH_scared", transform.position);
        // Reschedules itself every 1 to 3 seconds until CancelInvoke in Die.
        Invoke("Scared", Random.value * 2f + 1f);
    }

    private void EndSurprise()
    {
        // Starts the scared sound loop once the surprise animation ends.
        Invoke("Scared", Random.value * 2f + 1f);
    }

    void Die()
    {
        // Stops the self-rescheduling Scared loop, which would otherwise keep playing sounds after
        // death.
        CancelInvoke();
        animator.SetTrigger("death");
        StopAllCoroutines();
        collider.enabled = false;
        kinController.enabled = false;
    }
}
