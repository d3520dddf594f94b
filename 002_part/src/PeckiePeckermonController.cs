/*
 * Drives an enemy that walks a looping list of waypoints, stops when it sees Slinki, and throws a
 * bag projectile at it. States are coroutines chosen through the inherited stateFunc: StateWander
 * leads to StateIdle, StateAttack and StateThrown, and DoneThrowing returns to wandering. GrowBag
 * parents a bag named "Bag" to the hand, and ThrowBag later finds it by that name and releases it.
 */
using UnityEngine;
using System.Collections;

///
///	This is the base class for the peckmon. It has all the necessary information to make the peckmon go
///

public class PeckiePeckermonController : EnemyControllerBase {
    public GameObject bag;
    public Vector3[] path;
    public GameObject hand;

    private Vector3[] effectivePath;
    private int current;
    private Vector3 nextWaypont;
    private CharacterController controller;
    
    private Vector3 jarThrowDir;
    
    #region Generic_Callbacks
    // Use this for initialization
    private void Start() {
		Init();
		controller = GetComponent<CharacterController>();
		effectivePath = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++) {
            // Offsets become world points from the spawn position plus the controller centre,
            // fixed at Start so the path doesn't follow the enemy.
            effectivePath[i] = path[i] + transform.position + controller.center;
		}
        // current starts at 0, so path must not be empty.
        nextWaypont = path[current].normalized;
        stateFunc = StateWander;
        StartCoroutine(Action());
    }

    // This is the update function
    private void Update() {
		animator.SetFloat("speed", Mathf.Abs(kinController.horizontalSpeed));
	}
    #endregion

    #region Specific_Callbacks
    public IEnumerator StateWander() {
        RaycastHit hit;
        if (IsSeeingSlinki(out hit)) {
            Utils.PlayOneShotSound("event:/Peckermon/NPCP_surprise", transform.position);
            FaceSlinki();
            stateFunc = StateIdle;
            kinController.horizontalSpeed = 0f;
            kinController.verticalSpeed = 0f;
        }
        else {
            // Direction is taken from the controller centre to the current waypoint.
            nextWaypont = (effectivePath[current] - (transform.position + controller.center)).normalized;
            // Moves the character or increments the path wait
            // We add controller.center here because the peckie is not where its path is supposed to be relative to
            if (Vector3.Distance(transform.position + controller.center, effectivePath[current]) > 8f) {
                // Unlike the waypoint test, these speeds are scaled by deltaTime every frame.
                kinController.horizontalSpeed = nextWaypont.x * kinController.runSpeed*Time.deltaTime;
                kinController.verticalSpeed = nextWaypont.y * kinController.runSpeed*Time.deltaTime;
                
                // Faces +x or -x by the sign of horizontalSpeed; at 60 fps the factor is about 1.7
                // and Slerp clamps it, so the turn completes that frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(kinController.horizontalSpeed*Vector3.right), Time.deltaTime*100f);
            }
            else {
                current = (current + 1) % path.Length;
            }
        }
		yield return null;
    }
    
    public IEnumerator StateIdle() {
        kinController.horizontalSpeed = 0f;
        kinController.verticalSpeed = 0f;
		stateFunc = StateAttack;
        yield return null;
    }
    
	public IEnumerator StateAttack() {
		// Aims at Slinki's mid-height, then flattens the direction so the enemy only turns
		// horizontally.
		jarThrowDir = slinki.transform.position + slinki.GetComponent<CharacterController>().height / 2f * slinki.transform.up - transform.position;
		jarThrowDir.y = 0f;
		jarThrowDir = jarThrowDir.normalized;
		transform.rotation = Quaternion.LookRotation(jarThrowDir);
		// One frame passes after turning before the bag appears and the throw starts.
		yield return null;
		GrowBag();
		animator.SetBool("throw", true);
		// StateThrown only waits until DoneThrowing sends the enemy back to wandering.
		stateFunc = StateThrown;
	}

    private IEnumerator StateThrown() {
        yield return null;
    }

	private void DoneThrowing() {
		stateFunc = StateWander;
	}
    #endregion

    #region Func_Triggered_Callbacks
    /// <summary>
    /// After the state coroutines stop, animation, collision and movement are all disabled.
    /// </summary>
    private void Die() {
        StopAllCoroutines();
        animator.enabled = false;
        collider.enabled = false;
        kinController.enabled = false;
    }

    private void GrowBag() {
		Utils.PlayOneShotSound("event:/Peckermon/NPCP_throw", transform.position);
        GameObject g = Instantiate(bag, hand.transform.position, bag.transform.rotation) as GameObject;
        g.transform.parent = hand.transform;
        // ThrowBag finds the bag by this name.
        g.name = "Bag";
    }

    private void ThrowBag() {
        Transform bag = hand.transform.FindChild("Bag");
        bag.parent = null;
        bag.rotation = this.bag.transform.rotation;
        // Puts the bag on the play plane's z before enabling Projectile.
        bag.position = new Vector3(bag.position.x, bag.position.y, KinematicController.zPlane);
        ((Behaviour)bag.GetComponent<Projectile>()).enabled = true;
    }
    #endregion

    #region Animation_Callbacks
    private void PlayFlySound () {
		Utils.PlayOneShotSound("event:/Peckermon/NPCP_fly", transform.position);
	}
    #endregion

    #region Gizmo_Callbacks
    /// <summary>
    /// Draws white spheres at each path offset from the spawn point.
    /// </summary>
    public override void DrawGizmos (Vector3 spawnPoint) {
        base.DrawGizmos(spawnPoint);
        Gizmos.color = Color.white;
        if (path != null) {
            foreach (Vector3 point in path) {
                Gizmos.DrawWireSphere(spawnPoint + point, 0.5f);
            }
        }
    }
    #endregion
}
