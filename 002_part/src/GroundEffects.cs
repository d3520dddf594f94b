using UnityEngine;

[RequireComponent(typeof(KinematicController))]
public class GroundEffects : MonoBehaviour {

    private KinematicController kin;

    public GameObject walkingEffect;

	// Use this for initialization
	void Start () {

        kin = GetComponent<KinematicController>();
	
	}
	
	// Update is called once per frame
	void Update () {

        // Shown only while grounded and moving faster than 0.2 either way; toggled every frame.
        if (kin.isGrounded && Mathf.Abs(kin.horizontalSpeed) > 0.2f) {
            walkingEffect.SetActive(true);
        }
        else {
            walkingEffect.SetActive(false);
        }

	}


}
