/*
 * Moves an object in a straight line at speed units per second while spinning it by rotationSpeeds
 * degrees per second; with no direction set before enabling, it aims at StaticGlobals.Slinki's
 * mid-height.
 */
using System;
using UnityEngine;

public class Projectile : MonoBehaviour {	

	public float speed;
	private Nullable<Vector3> dir;
	public RotationSpeeds rotationSpeeds;
	[Serializable]
	public class RotationSpeeds {		
		public float x;
		public float y;
		public float z;
	}
	
	public Vector3 direction {
		set
		{
			dir = value;
		}
	}

	void OnEnable()
	{
		if(!dir.HasValue){
        	dir =  StaticGlobals.Slinki.transform.position + StaticGlobals.Slinki.GetComponent<CharacterController>().height/2 * Vector3.up - transform.position;
        	dir = dir.Value.normalized;
		}	   
	}

	
	void Update () 
	{        
        transform.Rotate(new Vector3(rotationSpeeds.x, rotationSpeeds.y, rotationSpeeds.z) * Time.deltaTime);          		     
     	transform.position += dir.Value * speed * Time.deltaTime;               
	}		
}
