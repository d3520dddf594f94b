/*
 * Packages one hit: the damage box that touched, and the topmost parent object that owns it.
 */
using UnityEngine;


public class DamageData
{
	public enum DamageType
	{
		Simple, Electric, InstantDeath
	}
	
	public DamageBox damageBox;
	public GameObject damagingEntity; //who did the damage?

	public DamageData(DamageBox collider)
	{
		damagingEntity = Utils.GetUpmostParent(collider.transform).gameObject;
		damageBox = collider;
	}
}
