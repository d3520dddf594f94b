 using UnityEngine;

public class SlotTV : MonoBehaviour {

	public GameObject tintScreen;

	// Use this for initialization
	void Start () {
		RefreshTV ();
	}

	public void RefreshTV() {
		// A level named L looks for LevelPreviews/L_slotTVSprite under Resources.
		string path = "LevelPreviews/" + StaticGlobals.GetCurrentGameSession ().currentLevel + "_slotTVSprite";
		Texture2D tex = Resources.Load<Texture2D> (path);
		// demos show a black screen
		if (tex == null) {
			tex = Resources.Load<Texture2D> ("RemoveMe");
		}

		// This sets the shared material, so every object using it shows this texture.
		this.GetComponent<MeshRenderer> ().sharedMaterial.SetTexture ("_MainTex", tex);

		// hardcore mode shows a red tint
		if (StaticGlobals.GetCurrentGameSession ().mode == StaticGlobals.GameMode.Hardcore) {
			tintScreen.SetActive (true);
		} else {
			tintScreen.SetActive (false);
		}
	}
}
