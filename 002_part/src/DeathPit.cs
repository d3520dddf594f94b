/*
 * Draws the attached box collider's bounds as a red wire cube in the editor.
 */
using UnityEngine;

public class DeathPit : MonoBehaviour 
{
	void OnTriggerEnter(Collider hit)
	{
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position + GetComponent<BoxCollider>().center, GetComponent<BoxCollider>().size);
	}
}
