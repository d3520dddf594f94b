/*
 * On Die, plays the open animation, and ClampForever holds it on its last frame.
 */
using UnityEngine;

public class DestructableDoor : MonoBehaviour {

	void Start () 
	{
		animation["open"].wrapMode = WrapMode.ClampForever;
	}
	
	void Die()
	{
		animation.Play("open");
	}
}
