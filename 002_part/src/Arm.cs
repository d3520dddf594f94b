using UnityEngine;

/// <summary>
/// The player's throwing arm. Holding "charge" readies the boomerang and letting go throws it toward the aim
/// cursor, no farther than the cursor's maxVectorDistance; pressing it again while the boomerang is out calls
/// it back. PlayerController reads the boomerang's state from here.
/// </summary>
public class Arm : MonoBehaviour {

    public Boomerang Boomerang { get; private set; }
    // One slingshot per airtime: PlayerController sets it on landing and clears it when slinging.
    public bool canSlingshot { get; set; }

    private Controls controls;
    private bool wasHeld;
    // Only a press that began with the boomerang in hand throws on its release.
    private bool pressedInHand;

    public bool isStuck { get { return Boomerang.isStuck; } }
    public Vector3? stuckDir { get { return Boomerang.stuckDir; } }

    private AimCursor cursor {
        get { return LevelManager.Instance ? LevelManager.Instance.Cursor : null; }
    }

    /// <summary>
    /// Unit direction in the play plane from the arm toward the aim point (forward when there is no cursor).
    /// </summary>
    public Vector3 boomerangDir {
        get {
            Vector3 d = (cursor ? cursor.aimPoint : transform.position + transform.forward) - transform.position;
            d.z = 0;
            return d == Vector3.zero ? transform.forward : d.normalized;
        }
    }

    void Awake() {
        Boomerang = GetComponentInChildren<Boomerang>();
        controls = transform.root.GetComponentInChildren<Controls>();
    }

    void Update() {
        bool held = controls.chargeHeld;
        if (held && !wasHeld) {
            pressedInHand = Boomerang.inHand;
            if (!pressedInHand)
                ReturnBoomerang();
        }
        else if (!held && wasHeld && pressedInHand && Boomerang.inHand && cursor)
            Throw();
        wasHeld = held;
    }

    // Aiming up or down (the "Vertical" axis, which PlayerController animates over the cursor's aim) throws
    // straight up or down, to full reach.
    private void Throw() {
        Vector3 to = cursor.aimPoint - transform.position;
        to.z = 0;
        float v = controls.verticalPosition;
        Vector3 dir = v != 0 ? Vector3.up * Mathf.Sign(v) : boomerangDir;
        Boomerang.Throw(transform.position + dir * (v != 0 ? cursor.maxVectorDistance : Mathf.Min(to.magnitude, cursor.maxVectorDistance)));
    }

    public void ReturnBoomerang() {
        Boomerang.Return();
    }

    public void CatchBoomerang() {
        Boomerang.Catch();
    }

    // The boomerang goes with the player it belongs to.
    void OnDestroy() {
        if (Boomerang && !Boomerang.transform.IsChildOf(transform)) Destroy(Boomerang.gameObject);
    }
}
