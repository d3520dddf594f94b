using UnityEngine;

public class Sign : MonoBehaviour {

	public enum SignStates {Up, Down, Normal};
	public SignStates state = SignStates.Up;

	// Use this for initialization
	void Start () {
		// The animator's "state" takes enum order: Up 0, Down 1, Normal 2.
		GetComponent<Animator>().SetInteger("state", (int)state);
	}

	// Update is called once per frame
	void Update () {

	}
}
