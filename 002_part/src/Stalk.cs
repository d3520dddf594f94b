/*
 * An activatable object whose animator bool "on" follows Activate and DeActivate. Grow, OpenTV and
 * CloseTV toggle the TV screen and start or stop its emitters, alongside one-shot sounds.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Stalk : IActivated {
	public FMOD_StudioEventEmitter tv, grow;
	public GameObject tvScreen;

	Animator animator;

	public void Start() {
		// Activate and DeActivate use this cached animator, so they need Start to have run first.
		animator = GetComponent<Animator>();
	}

	public override void Activate(GameObject activator) {
		animator.SetBool("on", true);
	}
	public override void DeActivate(GameObject deActivator) {
		animator.SetBool("on", false);
	}

	void Grow() {
		grow.Play();
	}

	void OpenTV() {
		tvScreen.SetActive(true);
        Utils.PlayOneShotSound("event:/Level/TV_turn_on", transform.position);
		tv.Play();
	}

	void CloseTV() {
		tvScreen.SetActive(false);
		grow.Stop();
		tv.Stop();
        Utils.PlayOneShotSound("event:/Level/EFCT_tree_hiding", transform.position);
        Utils.PlayOneShotSound("event:/Level/TV_turn_off", transform.position);
	}
}
