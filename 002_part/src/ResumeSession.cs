/*
 * Loads the current game session's level when ProcessNextLevel is invoked.
 */
using UnityEngine;

public class ResumeSession : MonoBehaviour {

private void ProcessNextLevel()
{
	 StaticGlobals.LoadLevel(StaticGlobals.GetCurrentGameSession().currentLevel);
}

}
