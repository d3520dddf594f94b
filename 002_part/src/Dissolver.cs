/*
 * Fades an object out with a dissolve shader once Die is received. DeathSequence sets godMode on
 * the required HealthSystem and starts Dissolve. Dissolve swaps each listed renderer to
 * dissolveShader and raises _SliceAmount from 0 to 1 over several frames. It then sends
 * PostDissolve and, if restoreShaders is set, puts the saved shaders back.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(HealthSystem))]
public class Dissolver : MonoBehaviour {

	public Shader dissolveShader;
	public bool restoreShaders;
	public Renderer[] renderers;
	private Shader[] oldShaders;

	public string dissolveFilterImgName = "PerlinNoise2d";
	public string dissolveRampImgName = "fireRampBW";
	public Color edgeColour = new Color(230.0f / 255.0f, 0.0f, 1.0f, 1.0f);
	public float dissolveSpeed = 0.03f;

	void Die() {
		DeathSequence ();
	}

	void DeathSequence() {
		this.GetComponent<HealthSystem> ().godMode = true;
		StartCoroutine (Dissolve ());
	}

	IEnumerator Dissolve() {
		if (restoreShaders)
			oldShaders = new Shader[renderers.Length];

		for (int i = 0; i < renderers.Length; i++) {
			if (restoreShaders)
				oldShaders [i] = renderers [i].material.shader;

			renderers[i].material.shader = dissolveShader;
			renderers[i].material.SetColor ("_EdgeColor", edgeColour);
			renderers [i].material.SetTexture ("_SliceGuide", Resources.Load (dissolveFilterImgName, typeof(Texture2D)) as Texture2D);
			renderers [i].material.SetTexture ("_BorderRamp", Resources.Load (dissolveRampImgName, typeof(Texture2D)) as Texture2D);
		}

		// The value advances by dissolveSpeed per second, so at the default 0.03 the fade takes
		// about 33 seconds. The clamp runs before each step, so the last value written can pass 1
		// slightly.
		var sliceVal = 0.0f;
		while (sliceVal < 1.0f) {
			sliceVal = Mathf.Clamp(sliceVal, 0.0f, 1.0f);
			sliceVal += dissolveSpeed * Time.deltaTime;

			foreach(var r in renderers) {
				r.material.SetFloat("_SliceAmount", sliceVal);
			}
			yield return null;
		}
		// DontRequireReceiver lets the message go out even when no component handles PostDissolve.
		// It is sent before the shaders are restored.
		this.SendMessage ("PostDissolve", SendMessageOptions.DontRequireReceiver);
		if(restoreShaders) {
			for (int i = 0; i < renderers.Length; i++) {
				renderers [i].material.shader = oldShaders [i];
			}
		}

	}
}
