/*
 * On the Die message, spawns its destroy effect in place and destroys itself.
 */
using UnityEngine;

public class ExplodingProjectile : MonoBehaviour
{
	public TemporaryEffect destroyEffect;
	
	#region message receivers
	void Die()
	{
		Instantiate(destroyEffect, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
	#endregion
	
	
}
