/*
 * Trigger volume that turns contact with a DamageBox into a Hit message sent up its parent chain.
 */
using UnityEngine;

public class HitBox : MonoBehaviour
{
	#region MonoBehaviour stuff
	void OnTriggerStay(Collider hit)
	{
		DamageBox dam = hit.GetComponent<DamageBox>();
		
		if(dam == null)
		{
			Debug.LogError(Utils.GetUpmostParent(transform).name + 
							" Hitbox collided with non-damagebox " +
							Utils.GetUpmostParent(hit.transform).name, hit.gameObject);
		}
		else
		{
			HandleDamage(dam);
		}
	}
	#endregion
	
	#region public methods
	public void DealDamage(DamageBox dam)
	{
		HandleDamage(dam);
	}
	#endregion
	
	private void HandleDamage(DamageBox dam)
	{
		// RequireReceiver makes Unity log an error when nothing up the chain handles Hit.
		SendMessageUpwards("Hit", new DamageData(dam), SendMessageOptions.RequireReceiver);
	}
}
