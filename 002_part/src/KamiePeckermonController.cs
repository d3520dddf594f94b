/*
 * Drives a flying enemy that patrols a loop of waypoints and charges at Slinki once it sees it.
 * Start turns the path offsets into world positions, sets stateFunc to StateWander and starts the
 * Action coroutine, and each state changes behaviour by reassigning stateFunc. On sight,
 * StateWander switches to PrepCharge, which does nothing until DonePreparing sets StateCharge. The
 * charge lasts while Slinki stays visible, then restores run speed, rotation and effects and
 * returns to wandering.
 */
using UnityEngine;
using System.Collections;

public class KamiePeckermonController : EnemyControllerBase {
    public Vector3[] path;
    public Transform skeleton;
    public Collider damageBox;
    public ParticleSystem particles;
    public float chargeSpeed = 1000;

    private Vector3[] effectivePath;
    private int current;
    private Vector3 nextWaypont;
    private CharacterController controller;
    private float oldRunSpeed;
    private float time;
    private Quaternion initRot;
    private Vector3 chaseDirection;

    // Use this for initialization
    void Start () {
        base.Init();
        controller = GetComponent<CharacterController>();

        effectivePath = new Vector3[path.Length];

        for(int i = 0; i < path.Length; ++i){
            // Offsets are relative to the spawn position plus the controller center, so the
            // distance check in StateWander compares centers; e.g. offset (0,3,0), position
            // (10,0,0) and center (0,1,0) give (10,4,0).
            effectivePath[i] = path[i] + transform.position + controller.center;
        }

        initRot = skeleton.localRotation;

        // Needs at least one path entry, since current starts at 0.
        nextWaypont = path[current].normalized;
        // Saved so StateCharge can restore it after chargeSpeed replaces it.
        oldRunSpeed = kinController.runSpeed;
        stateFunc = StateWander;
        StartCoroutine(Action());

    }
	
	// Update is called once per frame
	void Update () {
        animator.SetFloat("speed", Mathf.Abs(kinController.horizontalSpeed));
	}

    public IEnumerator StateWander()
    {
        RaycastHit hit;
        if (IsSeeingSlinki(out hit))
        {
            FaceSlinki();
            kinController.horizontalSpeed = kinController.verticalSpeed = 0;
            animator.SetBool("kamie", true);
            kinController.runSpeed = chargeSpeed;

            Utils.PlayOneShotSound("event:/Peckermon/NPCP_surprise", transform.position);

            stateFunc = PrepCharge;
        }
        else
        {
            nextWaypont = (effectivePath[current] - (transform.position + controller.center)).normalized;

            // Within 2 units the waypoint counts as reached and the modulo wraps the index, e.g.
            // with 3 points index 2 goes back to 0.
            if(Vector3.Distance(transform.position + controller.center, effectivePath[current]) > 2)
            {
                // Only x and y drive movement; the z part of the direction is ignored.
                kinController.horizontalSpeed = nextWaypont.x * kinController.runSpeed * AIupdateFrequency;
                kinController.verticalSpeed = nextWaypont.y * kinController.runSpeed * AIupdateFrequency;

                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(nextWaypont), AIupdateFrequency * 7);
            }
            else
            {
                current = (current + 1) % path.Length;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Stopping all coroutines halts the state machine before the body is disabled.
    /// </summary>
    private void Die()
    {
        StopAllCoroutines();
        particles.gameObject.SetActive(false);
        skeleton.localRotation = initRot;
        animator.SetTrigger("death");
        this.collider.enabled = false;
        this.kinController.enabled = false;
    }

    private IEnumerator PrepCharge(){
        yield return null;
    }

    private void DonePreparing(){
        stateFunc = StateCharge;
    }

    private IEnumerator StateCharge()
    {
        // Start of the charge: the aim is updated only during its first half second, then the last
        // direction is kept.
        time = Time.time;

        damageBox.enabled = true;
        particles.gameObject.SetActive(true);
        RaycastHit hit;
        while (IsSeeingSlinki(out hit))
        {

            if(Time.time - time < 0.5f){
                // Aims at the vertical middle of Slinki's controller height.
                chaseDirection = (slinki.transform.position + slinki.GetComponent<CharacterController>().height * (Vector3.up * 0.5f) - skeleton.position).normalized;
                animator.SetFloat("angleDiff", chaseDirection.y);
            }
            else{
                // Eases the value 40% toward 0 on each step once aiming stops.
                animator.SetFloat("angleDiff",Mathf.Lerp(animator.GetFloat("angleDiff"), 0, 0.4f));
            }

            skeleton.rotation = Quaternion.Lerp(skeleton.rotation, Quaternion.LookRotation(chaseDirection), AIupdateFrequency * 7);

            kinController.horizontalSpeed = chaseDirection.x * kinController.runSpeed * AIupdateFrequency;
            kinController.verticalSpeed = chaseDirection.y * kinController.runSpeed * AIupdateFrequency;

            yield return null;
        }
        // Reached when sight is lost; undoes each change made when the charge began.
        damageBox.enabled = false;
        particles.gameObject.SetActive(false);
        skeleton.localRotation = initRot;
        kinController.runSpeed = oldRunSpeed;
        animator.SetBool("kamie", false);

        stateFunc = StateWander;
        yield return null;
    }

    private void PlayFlySound()
    {
        Utils.PlayOneShotSound("event:/Peckermon/NPCP_fly", transform.position);
    }

    public override void DrawGizmos(Vector3 spawnPoint)
    {
        base.DrawGizmos(spawnPoint);

        Gizmos.color = Color.white;

        if (path != null)
        {
            foreach (Vector3 p in path)
            {
                // Same offsets as path, drawn relative to the given spawn point.
                Gizmos.DrawWireSphere(spawnPoint + p, 0.5f);
            }
        }
    }
}
