/*
 * On click, loads the scene named LevelName unless that name is null or empty, and can log the
 * real time the LoadLevel call took.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Daikon Forge/Examples/General/Load Level On Click")]
public class LoadLevelByName : MonoBehaviour {

    public bool measureLoadTime = false;

    public string LevelName;

    private void OnClick() {

        if (!string.IsNullOrEmpty(LevelName)) {
            if (measureLoadTime) {

                var time = Time.realtimeSinceStartup;

                Application.LoadLevel(LevelName);

                Debug.Log(LevelName + " took " + (Time.realtimeSinceStartup - time) * 1000 + "seconds to load");

            } else {
                Application.LoadLevel(LevelName);
            }
        }

    }

}
