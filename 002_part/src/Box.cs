/*
 * Destroys its whole GameObject when Die runs. Die is private, so it is reached only by name.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
	private void Die()
	{
		Object.Destroy (this.gameObject);
	}
}
