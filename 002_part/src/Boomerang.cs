using UnityEngine;

/// <summary>
/// The boomerang in the Arm's hand. Thrown, it flies to its target and back unless it hits a surface first:
/// then it sticks there (parented to what it hit, stuckDir the surface's outward normal), or, on a
/// PullableObject, hooks on, pulls it off and comes back.
/// </summary>
public class Boomerang : MonoBehaviour {

    public float speed = 25;

    private enum Flight { Hand, Out, Back, Stuck }
    private Flight flight = Flight.Hand;
    private Transform hand;
    private Vector3 target;
    private bool zipping;

    public bool isStuck { get { return flight == Flight.Stuck; } }
    public bool inHand { get { return flight == Flight.Hand; } }
    public bool isFlying { get { return flight == Flight.Out || flight == Flight.Back; } }
    public Vector3? stuckDir { get; private set; }

    void Awake() {
        hand = transform.parent;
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
        if (Physics.Raycast(transform.position, to, out hit, Mathf.Min(step, to.magnitude))) {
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
        // Creatures (their CharacterController) are no surface to stick in, and may be destroyed with it.
        if (pullable || hit.collider is CharacterController) {
            Return();
            return;
        }
        transform.position = hit.point;
        transform.parent = hit.transform;
        stuckDir = hit.normal;
        flight = Flight.Stuck;
    }
}
