/*
 * Marks an object a boomerang can attach to: the collider follows the component's enabled state,
 * AttachBoomerang parents the boomerang at attachPoint in local space, and PullOff sends OnPulled
 * to this object's components.
 */
using UnityEngine;

public class PullableObject : MonoBehaviour {

	public Vector3 attachPoint = new Vector3(0, -1, 1.85f);

	public void OnEnable()
	{		
		GetComponent<Collider>().enabled = true;
	}

	public void OnDisable()
	{		
		GetComponent<Collider>().enabled = false;
	}

    public void AttachBoomerang(Boomerang boomerang) {
        boomerang.transform.parent = transform;
	boomerang.transform.rotation = transform.rotation;
	boomerang.transform.position = getBoomerangPosition();
    }

    void OnDrawGizmos() {
      Gizmos.color = Color.yellow;            
      Gizmos.DrawWireSphere (getBoomerangPosition(), 0.1f);
    }

    public void PullOff()
    {
    	SendMessage("OnPulled");
    }

    private Vector3 getBoomerangPosition() {
	    return transform.TransformPoint(attachPoint);
    }
            
}
