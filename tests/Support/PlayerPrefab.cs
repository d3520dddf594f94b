using UnityEngine;

// The player prefab as a scene holds it, and the little world the player needs: solid boxes, the main camera
// and the aim cursor reached through LevelManager.Cursor.
public static class PlayerPrefab
{
    // Root "Slinki" (tag Player, facing +x): CharacterController 2 high, KinematicController, HealthSystem (3 hp,
    // flashing the Body renderer), Animator, PlayerController, Controls; children Body, HitBox (trigger), Ledge
    // (ledge detector) and Arm (0.5 up) holding the Boomerang (with its DamageBox).
    public static GameObject Make()
    {
        var root = EngineHost.NewPrefab("Slinki");
        root.tag = "Player";
        root.transform.rotation = Quaternion.LookRotation(Vector3.right);
        var body = Child(root, "Body", Vector3.zero);
        var arm = Child(root, "Arm", new Vector3(0, 0.5f, 0));
        var boomerang = Child(arm, "Boomerang", Vector3.zero);
        var hitBox = Child(root, "HitBox", Vector3.zero);
        var ledge = Child(root, "Ledge", new Vector3(0, -0.9f, 0.6f));
        body.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
        // Inside the body, so walls the body touches don't reach it (HitBox logs any non-DamageBox it meets).
        var hit = hitBox.AddComponent<BoxCollider>();
        hit.isTrigger = true; hit.size = new Vector3(0.8f, 1.6f, 0.8f);
        hitBox.AddComponent<HitBox>();
        boomerang.AddComponent<Boomerang>();
        boomerang.AddComponent<BoxCollider>().enabled = false;  // the collider of its DamageBox, kept off
        boomerang.AddComponent<DamageBox>().damage = DamageData.DamageType.Simple;
        arm.AddComponent<Arm>();
        root.AddComponent<CharacterController>();
        var kin = root.AddComponent<KinematicController>();
        kin.runSpeed = 8; kin.jumpHeight = 2; kin.gravity = 20;
        var health = root.AddComponent<HealthSystem>();
        health.maxHp = 3; health.mesh = body.GetComponent<Renderer>(); health.deathTimer = 1;
        health.ignoreDamage = new System.Collections.Generic.List<DamageData.DamageType>();
        root.AddComponent<Animator>();
        var pc = root.AddComponent<PlayerController>();
        pc.accelaration = 10; pc.airAccelaration = 5; pc.maxHorizontalAir = 8; pc.ascendingMaxTime = 0.4f;
        pc.ledgeDetector = ledge.transform; pc.ground = ~0;
        root.AddComponent<Controls>();
        return root;
    }

    // A live player standing on y = feet (the prefab instantiated there, on the play plane).
    public static GameObject Spawn(float x, float feet = 0) =>
        (GameObject)Object.Instantiate(Make(), new Vector3(x, feet + 1.01f, KinematicController.zPlane), Quaternion.LookRotation(Vector3.right));

    // A solid box (floor, wall, ceiling) spanning the play plane's depth.
    public static GameObject Box(Vector3 center, Vector3 size, string tag = "Untagged")
    {
        var go = new GameObject("Box") { tag = tag };
        go.transform.position = new Vector3(center.x, center.y, KinematicController.zPlane);
        go.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 4);
        return go;
    }

    // The main camera looking down +z at the play plane, and the aim cursor set on the scene's LevelManager
    // (a stopped one, that spawns nobody, when the scene has none).
    public static AimCursor Cursor(float reach = 8)
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 2, -22);
        cam.AddComponent<Camera>();
        var cursor = new GameObject("Aim Cursor").AddComponent<AimCursor>();
        cursor.maxVectorDistance = reach;
        var level = LevelManager.Instance;
        if (!level) { level = new GameObject("Level").AddComponent<LevelManager>(); level.enabled = false; }
        level.Cursor = cursor;
        return cursor;
    }

    // Puts the mouse where the main camera sees this world point.
    public static void Aim(Vector3 world) => Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));

    static GameObject Child(GameObject parent, string name, Vector3 local)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = local;
        return go;
    }
}
