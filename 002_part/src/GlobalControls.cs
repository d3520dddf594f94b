/*
 * Quits the application whenever the Menu input button is pressed.
 */
using UnityEngine;

public class GlobalControls : MonoBehaviour {

    public GlobalControls() { }

    void Update() {

        if(Input.GetButtonDown("Menu")) {
            Application.Quit();
        }
    
    }
}
