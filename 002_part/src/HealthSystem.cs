/*
 * Hit points for a damageable object. Hit messages reach CheckIfHit, which subtracts by damage
 * type, then either broadcasts Hurt with a red flash and 1.5 seconds of invulnerability, or at
 * zero HP disables colliders, broadcasts Die and, after deathTimer, OnPostDeath. The invulnerable,
 * isDying and tex fields are shared with the timed Flash and DoneDamaging calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class HealthSystem : MonoBehaviour
{
	[NotLessThan(0)] public int maxHp;
	public Renderer mesh;
	public bool godMode = false;
	public bool immortal = false;
	public List<DamageData.DamageType> ignoreDamage;
	
	public Texture hurtTex;
	public bool rebound = false;
	
	private bool isDying = false;
	
	[NotLessThan(0f)] public float deathTimer;
	private bool invulnerable;
	
	private Texture tex;
	
	private int _currentHp;
	
	public int currentHp
	{
		get { return _currentHp; }
	}
	
	private KinematicController controller;
	
	#region MonoBehaviour stuff
	void Start()
	{
		ResetHealth();
		
		// Only objects with health need a mesh; its starting texture is saved so Flash can switch
		// back.
		if(maxHp > 0 )
		{
			if(mesh == null)
			{
				Debug.LogError("You have not define a mesh in " + gameObject.name);
			}
			else
			{
				tex = mesh.renderer.material.mainTexture;
			}
		}
		
		controller = GetComponent<KinematicController>();
	}
	#endregion
	
	public void ResetHealth()
	{
		_currentHp = maxHp;
	}
	
	#region message receivers
	public void Hit(DamageData whatHit)
	{
		CheckIfHit(whatHit);
	}
	#endregion
	
	void CheckIfHit(DamageData dmg)
	{
		// InstantDeath gets through the invulnerability window, but nothing gets through once
		// dying.
		if(!isDying && (!invulnerable 
		   || dmg.damageBox.damage == DamageData.DamageType.InstantDeath))
		{
			// godMode or an ignored type loses no HP and broadcasts NotHurt instead.
			if(!godMode && !ignoreDamage.Contains(dmg.damageBox.damage))
			{
				switch(dmg.damageBox.damage)
				{
				case DamageData.DamageType.Simple:
					_currentHp--;
					break;
				case DamageData.DamageType.Electric:
					_currentHp--;
					break;
				case DamageData.DamageType.InstantDeath:
					// Subtracting maxHp always reaches zero or below, e.g. 3 of 5 HP becomes -2.
					_currentHp -= maxHp;
					break;
				default:
					_currentHp--;
					break;
				}
				
				if(_currentHp>0)
				{
					//global invulnerability to avoid multiple hits
					invulnerable = true;
					
					// Knockback points away from the damage box: a kinematic controller gets
					// upward speed 12 and sideways inertia 7 times x, otherwise the rigidbody gets
					// a force.
					if(rebound)
					{
						Vector3 dir = transform.position - dmg.damageBox.transform.position;
						dir.y = 0;
						dir = dir.normalized;
						
						if(controller != null)
						{
							controller.verticalSpeed = 12;
							controller.inertia = dir.x * 7;
						}
						else
						{
							rigidbody.AddForce(450 * (dir + Vector3.up));
						}
					}
				
					BroadcastMessage("Hurt", dmg, SendMessageOptions.DontRequireReceiver);
					
					//flashing red
					InvokeRepeating("Flash", 0, 0.1f);
					// DoneDamaging stops the 0.1-second Flash toggling, restores the saved texture
					// and ends invulnerability.
					Invoke("DoneDamaging", 1.5f);
				}
				else
				{
					// An immortal object at zero HP gets no Hurt, Die or invulnerability, and its
					// HP can keep falling.
					if(!immortal)
					{
						isDying = true;
						
						// Disabling this component and all child hit and damage colliders stops
						// the dying object taking or dealing hits.
						enabled = false;
						foreach(HitBox hit in GetComponentsInChildren<HitBox>())
						{
							hit.collider.enabled = false;
						}
					
						foreach(DamageBox damageBox in GetComponentsInChildren<DamageBox>())
						{
							damageBox.collider.enabled = false;
						}
	
						
						invulnerable = true;
						BroadcastMessage ("Die", SendMessageOptions.DontRequireReceiver);
						Invoke("PostDeath", deathTimer);
						Invoke("DoneDamaging", 1.5f);
					}
				}
			}
			else
			{
				BroadcastMessage("NotHurt", dmg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private void PostDeath()
	{
		BroadcastMessage("OnPostDeath", SendMessageOptions.DontRequireReceiver);
	}
	
	private void Flash()
	{
		Material mat = mesh.renderer.material;
		
		if(mat.mainTexture == tex)
		{
			mat.mainTexture = hurtTex;
		}
		else
		{
			mat.mainTexture = tex;
		}
	}
	
	private void DoneDamaging()
	{
		CancelInvoke("Flash");
		mesh.renderer.material.mainTexture = tex;
		invulnerable = false;
	}
	
	public void OnCheckpointReached()
	{
		ResetHealth();
		// Announces the refilled health as floats under currentHealth and maxHealth.
		NotificationCentre.PostNotification(this, StaticGlobals.SlinkiHealthChange, 
			                               new System.Collections.Generic.Dictionary<string, object>{{"currentHealth",(float)currentHp}, {"maxHealth",(float)maxHp}} );
	}
}
