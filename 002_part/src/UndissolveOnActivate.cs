/*
 * Fades a group of renderers in or out when triggered and can toggle colliders. Start caches each
 * renderer's shader. Activate and DeActivate each play soundFX and start opposite fades, with
 * undissolveFirst deciding which one fades in. Both fades swap in dissolveShader, run
 * DissolveRoutine and then restore the cached shaders, so Start must run before either is called.
 */
using UnityEngine;
using System.Collections;

public class UndissolveOnActivate : IActivated {

	public Shader dissolveShader;
	public bool processColliders;
	public Renderer[] renderers;
	public Collider[] colliders;
	private Shader[] oldShaders;
	
	public string dissolveFilterImgName = "PerlinNoise2d";
	public string dissolveRampImgName = "fireRampBW";
	public Color edgeColour = new Color(230.0f / 255.0f, 0.0f, 1.0f, 1.0f);
	public float dissolveSpeed = 0.03f;
	public bool undissolveFirst = true;
	public string soundFX = "event:/Level/EFCT_dissolve";

	IEnumerator previous;

	void Start() {
		oldShaders = new Shader[renderers.Length];
		for (var i = 0; i < renderers.Length; i++) {
			oldShaders [i] = renderers [i].material.shader;
		}
	}
	
	
	
	public override void Activate (GameObject activator = null) {
		Utils.PlayOneShotSound (soundFX, transform.position);
		// The running fade and its inner routine stop, so two fades never write _SliceAmount at once.
		StopAllCoroutines ();
		if(undissolveFirst) {
			previous = UnDissolve ();
		} else {
			previous = Dissolve ();
		}
		StartCoroutine (previous);
	}
	
	public override void DeActivate(GameObject deActivator = null) {
		Utils.PlayOneShotSound (soundFX, transform.position);
		StopAllCoroutines ();
		if (undissolveFirst) {
			previous = Dissolve ();
		} else {
			previous = UnDissolve ();
		}
		StartCoroutine (previous);
	}
	
	IEnumerator UnDissolve() {
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].material.shader = dissolveShader;
			renderers[i].material.SetColor ("_EdgeColor", edgeColour);
			renderers [i].material.SetTexture ("_SliceGuide", Resources.Load (dissolveFilterImgName, typeof(Texture2D)) as Texture2D);
			renderers [i].material.SetTexture ("_BorderRamp", Resources.Load (dissolveRampImgName, typeof(Texture2D)) as Texture2D);
			// Renderers are shown before the slice falls from 1, so the object appears as the fade
			// runs.
			renderers [i].enabled = true;
		}

		yield return StartCoroutine (DissolveRoutine (true));

		for (int i = 0; i < renderers.Length; i++) {
			renderers [i].material.shader = oldShaders [i];
		}
	}
	
	IEnumerator Dissolve() {
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].material.shader = dissolveShader;
			renderers[i].material.SetColor ("_EdgeColor", edgeColour);
			renderers [i].material.SetTexture ("_SliceGuide", Resources.Load (dissolveFilterImgName, typeof(Texture2D)) as Texture2D);
			renderers [i].material.SetTexture ("_BorderRamp", Resources.Load (dissolveRampImgName, typeof(Texture2D)) as Texture2D);
		}

		yield return StartCoroutine (DissolveRoutine (false));

		for (int i = 0; i < renderers.Length; i++) {
			renderers [i].material.shader = oldShaders [i];
			// Renderers are hidden only after the slice reaches 1.
			renderers [i].enabled = false;
		}
	}

	IEnumerator DissolveRoutine(bool reverse) {
		float sliceVal = reverse ? 1 : 0;

		// The direction flag sets both the end test and the sign of the step. At the default
		// speed, either fade takes about 33 seconds.
		while ( reverse ? sliceVal > 0.0f : sliceVal < 1.0f ) {
			sliceVal = Mathf.Clamp(sliceVal, 0.0f, 1.0f);
			sliceVal += (reverse ? -1 : 1) * dissolveSpeed * Time.deltaTime;
			
			foreach(var r in renderers) {
				r.material.SetFloat("_SliceAmount", sliceVal);
			}
			yield return null;
		}

		// Colliders change only after the fade completes: they turn on when fading in and off when
		// fading out.
		if (processColliders)
		foreach (var c in colliders) {
			c.enabled = reverse;
		}

	}
	
	
}
