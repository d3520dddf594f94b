/*
 * Tints this dfControl dark red once at start when the current session is in Hardcore mode.
 */
using UnityEngine;

public class HardcoreTint : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

        if(StaticGlobals.GetCurrentGameSession().mode == StaticGlobals.GameMode.Hardcore)
             GetComponent<dfControl>().Color = new Color(0.6f, 0.1f, 0.1f);
	}
	
}
