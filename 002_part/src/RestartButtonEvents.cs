using UnityEngine;

public class RestartButtonEvents : MonoBehaviour {

    public RestartButtonEvents() { }

    public void OnClick (dfControl control, dfMouseEventArgs mouseEvent) {

        // Blocks pausing while the level reloads.
        StaticGlobals.CanPause = false;
        StaticGlobals.ReloadCurrentLevel();    
    }
}
