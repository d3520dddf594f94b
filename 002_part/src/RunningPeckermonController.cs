/*
 * Starts the walk animation at a random point, and triggers stop on request.
 */
using UnityEngine;

public class RunningPeckermonController : MonoBehaviour {

    void Start()
    {
        GetComponent<Animator>().Play("Walk", 0, Random.value);
    }

	void Stop () {
        GetComponent<Animator>().SetTrigger("stop");
	}
	
	private void PlayFlySound() {
		
	}
}
