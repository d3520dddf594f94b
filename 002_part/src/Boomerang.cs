using UnityEngine;

/// <summary>
/// The boomerang in the Arm's hand. Thrown, it flies to its target and back unless it hits a surface first:
/// then it sticks there (parented to what it hit, stuckDir the surface's outward normal), or, on a
/// PullableObject, hooks on, pulls it off and comes back. What has a HealthSystem it never sticks in: hitting
/// such an object it deals its own DamageBox's damage through the object's first HitBox whose collider is on,
/// and comes back; any other collider under a HealthSystem (a shield) only turns it back. Its own collider,
/// which the DamageBox needs, is kept off: it meets no HitBox by overlap.
/// </summary>
public class Boomerang : MonoBehaviour {

    public float speed = 25;

    private enum Flight { Hand, Out, Back, Stuck }
    private Flight flight = Flight.Hand;
    private Transform hand;
    private Vector3 target;
    private bool zipping;
    private DamageBox damageBox;

    public bool isStuck { get { return flight == Flight.Stuck; } }
    public bool inHand { get { return flight == Flight.Hand; } }
    public bool isFlying { get { return flight == Flight.Out || flight == Flight.Back; } }
    public Vector3? stuckDir { get; private set; }

    void Awake() {
        hand = transform.parent;
        damageBox = GetComponent<DamageBox>();
    }

    // Leaves the hand toward target (the Arm keeps it within the cursor's reach).
    public void Throw(Vector3 to) {
        if (!inHand) return;
        transform.parent = null;
        target = to;
        flight = Flight.Out;
    }

    // Comes back from flight or from where it stuck. Ignored while the player zips to it.
    public void Return() {
        if (inHand || zipping) return;
        transform.parent = null;
        stuckDir = null;
        flight = Flight.Back;
    }

    public void Catch() {
        transform.parent = hand;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        stuckDir = null;
        zipping = false;
        flight = Flight.Hand;
    }

    // The player zips to the stuck boomerang: it stays where it is until caught.
    public void ZipBoomerang() {
        zipping = true;
    }

    void Update() {
        float step = speed * Time.deltaTime;
        if (flight == Flight.Back) {
            transform.position = Vector3.MoveTowards(transform.position, hand.position, step);
            if (transform.position == hand.position) Catch();
        }
        if (flight != Flight.Out) return;

        Vector3 to = target - transform.position;
        RaycastHit hit;
        // Its own player is no obstacle.
        if (Physics.Raycast(transform.position, to, out hit, Mathf.Min(step, to.magnitude))
            && !hit.transform.IsChildOf(hand.root)) {
            Hit(hit);
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target, step);
        // At the end of its reach it turns back.
        if (transform.position == target) flight = Flight.Back;
    }

    private void Hit(RaycastHit hit) {
        var pullable = hit.collider.GetComponent<PullableObject>();
        if (pullable && pullable.enabled) {
            pullable.AttachBoomerang(this);
            pullable.PullOff();
        }
        // The HealthSystem of what it hit, on the collider's own object or above it (then a shield: no damage).
        var health = hit.collider.GetComponentInParent<HealthSystem>();
        if (health && health.gameObject == hit.collider.gameObject) {
            foreach (var hitBox in health.GetComponentsInChildren<HitBox>()) {
                if (hitBox.collider.enabled) {
                    hitBox.DealDamage(damageBox);
                    break;
                }
            }
        }
        // Creatures (their CharacterController) and what has health are no surface to stick in, and may be
        // destroyed with it.
        if (pullable || hit.collider is CharacterController || health) {
            Return();
            return;
        }
        transform.position = hit.point;
        transform.parent = hit.transform;
        stuckDir = hit.normal;
        flight = Flight.Stuck;
    }
}
