/*
 * Starts the swim animation at a random normalized time, so copies start out of step.
 */
using UnityEngine;

public class RunningShorgController : MonoBehaviour {
    private Animator animator;
    // Use this for initialization
    void Start()
    {
        GetComponent<Animator>().Play("Swim", 0, Random.value);
    }

    void Stop()
    {

    }
}
