using UnityEngine;

/// <summary>
/// Will spawn Enemies depending on who makes contact with him.
/// Will despawn them depending on how on camera they are
/// enemy controllers have a despawner behaviour to handle it.
/// </summary>
public class Spawner : IActivated
{
    /// <summary>
    /// The enemies to spawn
    /// </summary>
    public EnemyControllerBase spawnObject;

    /// <summary>
    /// The instantiated enemy
    /// </summary>
    private EnemyControllerBase spawn;

    /// <summary>
    /// Set when the spawned enemy died, so no respawn happens until Slinki dies.
    /// </summary>
    private bool hasDied;

    public Vector3 direction = Vector3.down;

    public bool rayCast = true;
    void Start()
    {

    }

    void Awake()
    {
        NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
    }

    void OnSlinkiDeath()
    {
        // Slinki's death allows enemies to respawn on the next activation.
        hasDied = false;
    }

    /// <summary>
    /// Needed so enemies can kill themselves in the spawn.
    /// </summary>
    public void HasDied()
    {
        hasDied = true;
        // Passes Die to this spawner's own components.
        SendMessage("Die", SendMessageOptions.DontRequireReceiver);
    }

    void Spawn()
    {
        if (rayCast)
        {

            RaycastHit hit;
            // The result is not checked; a miss leaves hit.point at the origin.
            Physics.Raycast(transform.position, direction, out hit);
            spawn = Instantiate(spawnObject, hit.point, spawnObject.transform.rotation) as EnemyControllerBase;

        }
        else
        {
            spawn = Instantiate(spawnObject, transform.position, spawnObject.transform.rotation) as EnemyControllerBase;
        }
        // Turns the enemy so its up points against the cast direction, which lets wall and ceiling
        // spawns stand upright.
        if (-direction != spawn.transform.up)
            spawn.transform.up = -direction;

        // Activated here in case the prefab is kept inactive.
        spawn.gameObject.SetActive(true);
        spawn.spawner = this;
        

    }

    /// <summary>
    /// Will spawn on ontriggerenter
    /// </summary>
    public override void Activate(GameObject activator) 
    {
        // Only one live enemy at a time, and none after it died this life.
        if (spawn == null && !hasDied)
        {
            Spawn();
        }
    }

    /// <summary>
    /// Will despawn if it is destroyable, and the enemy is not in view
    /// </summary>
    public override void DeActivate(GameObject deActivator) {
        // The enemy must have a Despawner in itself or a child, or this throws.
        if (spawn != null && spawn.GetComponentInChildren<Despawner>().canDespawn)
        {
            Destroy(spawn.gameObject);
        }
    }
}
