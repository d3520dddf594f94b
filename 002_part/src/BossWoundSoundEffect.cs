/*
 * Plays sounds on the Hurt and Die messages, picking a hurt clip by the share of health already
 * lost.
 */
using UnityEngine;

public class BossWoundSoundEffect: MonoBehaviour
{
	[System.Serializable]
	public class WoundClip
	{
		public float hp;
		public string hurtSound;
	}
	
	//fields
	public WoundClip[] clips;
	public string deathSound;
	
	//state
	private HealthSystem health;
	
	#region MonoBehaviour stuff
	void Start()
	{
		health = GetComponent<HealthSystem>();
	}
	#endregion
	
	#region message receivers
	void Die()
	{
		Utils.PlayOneShotSound(deathSound, transform.position);	
	}
	
	void Hurt()
	{
		float percentageHPlost = 1.0f - health.currentHp / (float) health.maxHp;
		
		// Picks the first clip in array order whose hp exceeds the lost share, e.g. 3 of 10 HP
		// left gives 0.7, so thresholds 0.5 then 0.8 pick 0.8; none matching plays nothing.
		foreach(WoundClip clip in clips)
		{
			if(percentageHPlost < clip.hp)
			{
				Utils.PlayOneShotSound(clip.hurtSound, transform.position);
				break;
			}
		}
	}
	#endregion
}
