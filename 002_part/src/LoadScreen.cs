/*
 * On LoadEvent, shows its dfSprite and, after a one-second wait, loads the scene named in the
 * notification's levelName entry. It logs an error if no load is in progress right after the call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadScreen : MonoBehaviour {

    public LoadScreen() { }

	void Awake () {

        NotificationCentre.AddObserver(this, StaticGlobals.LoadEvent);
	}

    void OnLoadEvent(Notification not) {

        GetComponent<dfSprite>().IsVisible = true;

        StartCoroutine("AgainIAmVerySorry", not.data["levelName"]);
    
    
    }

    IEnumerator AgainIAmVerySorry(string sceneName) {
        yield return new WaitForSeconds(1.0f);
        Application.LoadLevel(sceneName); 
    
       if (!Application.isLoadingLevel) {
           Debug.LogError("Failed to load scene: " + LevelManager.Instance.LevelInfo.nextLevel);
       }

       yield return null;
    }
}
