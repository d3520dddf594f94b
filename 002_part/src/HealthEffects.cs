/*
 * Spawns an optional effect prefab at this object's position plus a set offset when Hurt or Die
 * arrives; a slot with no prefab does nothing.
 */
using UnityEngine;

public class HealthEffects : MonoBehaviour
{
	[System.Serializable]
	public class SpawnedEffect
	{
		public GameObject effect;
		public Vector3 offset;
	}
	
	public SpawnedEffect hurtEffect;
	public SpawnedEffect deathEffect;
	
	#region MonoBehaviour stuff
	void Start()
	{
	}
	#endregion
	
	#region message receivers
	void Die()
	{
		if(deathEffect.effect != null)
			Instantiate(deathEffect.effect, transform.position + deathEffect.offset, Quaternion.identity);
	}
	
	void Hurt()
	{
		if(hurtEffect.effect != null)
			Instantiate(hurtEffect.effect, transform.position + hurtEffect.offset, Quaternion.identity);
	}
	#endregion
}
