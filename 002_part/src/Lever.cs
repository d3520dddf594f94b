/*
 * A pullable lever. OnPulled disables pulling, plays leverOn and restarts Timer, which activates
 * the targets and, when leverOnTime is positive, resets the lever after that many seconds.
 * ResetLever deactivates the targets, plays leverOff and re-enables pulling once that clip ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lever : IActivator
{	[Space(20)]
    public float leverOnTime;
	public bool deactivateOnSlinkiDeath;
	
	private void Awake ()
    {
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
	}
	
	public void OnPulled ()
    {
		GetComponent<PullableObject>().enabled = false;
		animation.Play ("leverOn");

        // Stopping and starting Timer by name makes a new pull cancel the previous countdown
        // before it can reset the lever.
        StopCoroutine("Timer");
	    StartCoroutine("Timer");
	}

	private void OnSoundPlay()
	{
		Utils.PlayOneShotSound("event:/Level/EFCT_lever1", transform.position);
	}

    private IEnumerator Timer()
    {
        StartActivation();
        yield return new WaitForSeconds(leverOnTime);

		if(leverOnTime > 0)
			StartCoroutine(ResetLever ());
	}

	private IEnumerator ResetLever ()
    {
	    StartDeactivation();
        
        animation.Play("leverOff");
        yield return new WaitForSeconds (animation.GetClip("leverOff").length);

        GetComponent<PullableObject>().enabled = true;
		yield return null;
	}
	
	/// <summary>
	/// When deactivateOnSlinkiDeath is set, player death resets the lever even if it was never
	/// pulled.
	/// </summary>
	private void OnSlinkiDeath()
	{
		if (deactivateOnSlinkiDeath)
		{
			StartCoroutine(ResetLever());
		}
	}


}
