/*
 * Marks a collider as a damage source and holds the damage type it deals.
 */
using UnityEngine;

public class DamageBox : MonoBehaviour
{
	public DamageData.DamageType damage;
}
