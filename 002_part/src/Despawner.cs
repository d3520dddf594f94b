/*
 * Tracks whether the object may be despawned: allowed once no camera sees it or Slinki dies, and
 * withdrawn again when it becomes visible.
 */
using UnityEngine;

public class Despawner : MonoBehaviour
{
	private bool _canDespawn = false;
	
	public bool canDespawn { get { return _canDespawn; } }
	
	#region MonoBehaviour stuff
	private void Awake()
	{
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
	}
	#endregion
	
	#region private methods
	private void OnSlinkiDeath()
	{
		_canDespawn = true;
	}

	private void OnBecameInvisible()
	{
		_canDespawn = true;
	}
	
	private void OnBecameVisible()
	{
		_canDespawn = false;
	}
	#endregion
}
