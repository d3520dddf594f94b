/*
 * On click, blocks manual pausing and returns to the menu.
 */
using UnityEngine;

public class MenuButtonEvents : MonoBehaviour {

    public MenuButtonEvents() { }

    public void OnClick (dfControl control, dfMouseEventArgs mouseEvent) {

        StaticGlobals.CanPause = false;
        StaticGlobals.ReturnToMenu();    
    }
}
