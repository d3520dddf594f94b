/*
 * Holds a set of crusher objects whose colliders are off from Start onward; ActivateCrusher turns
 * them on and DeactivateCrusher turns them off.
 */
using UnityEngine;

public class CrushingCheck : MonoBehaviour
{
	public GameObject[] crushers;

	void Start()
	{
		foreach(GameObject c in crushers)
			c.collider.enabled = false;
	}		

	void ActivateCrusher()
	{
		foreach(GameObject c in crushers)
			c.collider.enabled = true;
	}

	void DeactivateCrusher()
	{
		foreach(GameObject c in crushers)
			c.collider.enabled = false;
	}	
}
