/*
 * Each time the object is enabled it waits timeEnabled seconds, optionally stops its particles and
 * fades its renderers over particleWait seconds, then destroys itself or deactivates for reuse.
 */
using UnityEngine;
using System.Collections;

public class TemporaryEffect : MonoBehaviour
{
	public bool waitForParticlesBeforeDestruction = false;
	public bool fadeRenderers = false;
	public bool destroy = false;

	public float particleWait = 2.0f;
	public float timeEnabled = 2.0f;

	private void OnEnable()
	{
		StartCoroutine(DisableWait());
	}

	private IEnumerator DisableWait()
	{
		yield return new WaitForSeconds(timeEnabled);
		// The colours before the fade, put back on a hidden effect so it shows again when re-enabled.
		Renderer[] rends = GetComponentsInChildren<Renderer>();
		Color[] colours = new Color[fadeRenderers ? rends.Length : 0];
		for(int i = 0; i < colours.Length; i++)
			colours[i] = rends[i].material.color;

		if(waitForParticlesBeforeDestruction)
		{
			foreach(ParticleSystem par in GetComponentsInChildren<ParticleSystem>())
				par.Stop();

			// The fade runs only while waiting for particles; fadeRenderers alone changes nothing.
			yield return StartCoroutine(Utils.InterpolateAction(FadeAway, particleWait));
		}

		if(!destroy)
		{
			for(int i = 0; i < colours.Length; i++)
				rends[i].material.color = colours[i];
			gameObject.SetActive(false);
		}
		else
			Destroy(gameObject);
	}

	public void FadeAway(float interpolationFactor)
	{
		if(fadeRenderers)
		{
			foreach(Renderer rend in GetComponentsInChildren<Renderer>())
			{
				Color col = rend.material.color;
				// Each call moves alpha from its current value toward 0 by the factor, so a factor
				// of 1 makes it fully transparent.
				col.a = Mathf.Lerp(col.a, 0, interpolationFactor);
				rend.material.color = col;
			}
		}
	}
}
