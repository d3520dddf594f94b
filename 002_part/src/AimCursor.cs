using UnityEngine;

/// <summary>
/// The aim cursor (LevelManager.Cursor): the mouse's point on the play plane, where the boomerang is thrown,
/// and the reach of a throw or a slingshot. Moves the CursorIcon there and picks its sprite.
/// </summary>
public class AimCursor : MonoBehaviour {

    public float maxVectorDistance = 8;
    public CursorIcon icon;

    private Vector3 point;
    private int look = -1;

    /// <summary>
    /// Where the ray from the main camera through the mouse meets the plane the player moves in.
    /// </summary>
    public Vector3 aimPoint {
        get {
            var cam = Camera.main;
            if (cam) {
                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                if (Mathf.Abs(ray.direction.z) > 1e-4f)
                    point = ray.origin + ray.direction * ((KinematicController.zPlane - ray.origin.z) / ray.direction.z);
            }
            return point;
        }
    }

    // After every Awake, as CursorIcon hides itself in its own.
    void Start() {
        if (icon) icon.OnShowCursor();
    }

    void OnDisable() {
        if (icon) icon.OnHideCursor();
    }

    void Update() {
        if (!icon) return;
        icon.transform.position = aimPoint;

        // Enemy under the mouse, else a slingshot ready toward the boomerang in flight, else the default.
        RaycastHit hit;
        var player = StaticGlobals.Slinki;
        var arm = player ? player.GetComponentInChildren<Arm>() : null;
        int now = Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)
                  && hit.collider.GetComponentInParent<EnemyControllerBase>() ? 2
                : arm && arm.canSlingshot && arm.Boomerang.isFlying ? 1 : 0;
        if (now == look) return;
        look = now;
        if (now == 2) icon.EnemyCursor();
        else if (now == 1) icon.SlingCursor();
        else icon.DefaulCursor();
    }
}
