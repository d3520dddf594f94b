/*
 * On trigger contact, sends Hit up its own hierarchy, which must have a receiver, and also up the
 * touched collider's hierarchy.
 */
using UnityEngine;

[RequireComponent(typeof(DamageBox))]
public class Kamikaze : MonoBehaviour
{
	public DamageBox damage;

	void OnTriggerEnter(Collider hit)
	{
		gameObject.SendMessageUpwards("Hit", new DamageData(GetComponent<DamageBox>()), SendMessageOptions.RequireReceiver);
		hit.SendMessageUpwards("Hit", new DamageData(damage), SendMessageOptions.DontRequireReceiver);
	}
}
