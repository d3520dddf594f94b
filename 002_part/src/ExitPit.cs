/*
 * Quits the game when anything enters this trigger or Escape is pressed.
 */
using UnityEngine;

public class ExitPit : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        StaticGlobals.QuitGame();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            StaticGlobals.QuitGame();
    }
}
