using UnityEngine;

public class GUIInit : MonoBehaviour {

    public GameObject guiPrefab;

	// Use this for initialization
	void Awake () {

        // Instantiated in Awake, so the GUI exists before the scene's Start methods run.
        Instantiate(guiPrefab);
	
	}
	
}
