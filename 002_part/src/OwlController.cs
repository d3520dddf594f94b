/*
 * Runs a boss fight as a chain of coroutine states: each state method reassigns the inherited
 * stateFunc to pick what runs next, and Start gathers arena references by searching the scene for
 * named objects before launching Action. The fight goes from Wait through Intro to the
 * patrol-and-attack loop of Phase1. Hurt switches to Intro2 on the hit that leaves exactly three
 * quarters of health lost, and BeginPhase2 later moves to Phase2. Attacks are drawn at random
 * using the weights in attackProbs, which Hurt shifts as health drops. Two of the attacks idle
 * until DoneAttacking or DoneBlowing clears the attacking flag, while shield, colour and music
 * changes are shared helpers used across states.
 */
using UnityEngine;
using FMOD.Studio;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(FMOD_StudioEventEmitter))]
public class OwlController : EnemyControllerBase {
	public Color deadColor;
	public Color startingColor;
	public GameObject inverterSphere;
	public Renderer[] rays;
	public GameObject damageBall;
	public EnemyControllerBase[] groundEnemies;
	public EnemyControllerBase[] airEnemies;
	public ParticleSystem wind;
	public ParticleSystem invincibility;
	public FMOD_StudioEventEmitter gust;

    private float time;
    private HealthSystem health;
    private EnergyColumn energyColumn = new EnergyColumn();
    private Vector3 owlEnterance;
    private ActivatorWrapper center;
    private Vector3[] phase0WP, phase1WP, phase2WP;
    private ActivatorWrapper introSection;
    private Spawner[] groundSpawners, airSpawners;
    public Gradient damageGradient;
    public Collider[] damageColliders;
    private GameObject[] platforms;
    private GameObject[] windColumns;
    /// <summary>
    /// Indices into platforms that are currently crumbled; StartCrumbling checks its count before
    /// starting a crumble and UnCrumble removes entries.
    /// </summary>
    private List<int> indexes = new List<int>();
    public float maximumSphereSize = 10f;
	private GameObject windZone;
	/// <summary>
	/// Remaining blow cycles, counted down by DoneBlowing.
	/// </summary>
	private float blowNum;

    /// <summary>
    /// Cleared by Attack after a random delay, or by Hurt, to end the Patrol loop once its current
    /// waypoint leg finishes.
    /// </summary>
    private bool patrolling;
    /// <summary>
    /// Set by BlowAttack and SpawnAttack while they wait; only DoneAttacking or DoneBlowing clear
    /// it.
    /// </summary>
    private bool attacking;
    /// <summary>
    /// Weights for the attack with the same index in attacks, read cumulatively by Phase1; they
    /// start at 0.6, 0.4 and 0, and Hurt moves weight between them.
    /// </summary>
    private float[] attackProbs;
    IEnumerator[] attacks;

    #region Generic_Callbacks
    private void Start() {
		// Called before any inherited member is used below.
		Init();
		introSection = GameObject.Find("Intro Section").GetComponent<ActivatorWrapper>();
		attackProbs = new float[3];
		attackProbs[0] = 0.6f;
		attackProbs[1] = 0.4f;
		attackProbs[2] = 0.0f;
		// The array must exist before AttackReset fills it.
		attacks = new IEnumerator[3];
		AttackReset();
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
		animator.SetTrigger("awake");
		// health must be set before ShieldsUp at the end of Start, which writes health.godMode.
		health = GetComponent<HealthSystem>();
		stateFunc = Wait;
		owlEnterance = GameObject.Find("Owl Enterance").transform.position;
		center = GameObject.Find("Center").GetComponent<ActivatorWrapper>();
		// Each array holds the world positions of the named object's children in hierarchy order,
		// so that order sets the route.
		StoreWayPoints(ref phase0WP, GameObject.Find("Phase 0 Waypoints").transform);
		StoreWayPoints(ref phase1WP, GameObject.Find("Phase 1 Waypoints").transform);
		StoreWayPoints(ref phase2WP, GameObject.Find("Phase 2 Waypoints").transform);
		GatherSpawners(ref groundSpawners, GameObject.Find("Ground Waypoints").transform);
		GatherSpawners(ref airSpawners, GameObject.Find("Air Waypoints").transform);
		GatherGameObjects(ref platforms, GameObject.Find("Platforms").transform);
		GatherGameObjects(ref windColumns, GameObject.Find("Wind Holders").transform);
		// The column parts are looked up by the child names Column, Ray0, Ray1 and Light.
		GameObject a = GameObject.Find("Energy Column");
		energyColumn.column = a.transform.Find("Column").renderer.material;
		energyColumn.rays = new Material[2];
		for (int i = 0; i < energyColumn.rays.Length; i++) {
			energyColumn.rays[i] = a.transform.Find("Ray" + i).renderer.material;
		}
		energyColumn.light = a.transform.Find("Light").light;
		windZone = GameObject.Find("WindZone");
		// The boss starts invulnerable; Phase1 lowers the shield.
		ShieldsUp();
		// Started last, after every field above is filled, since the states read them.
		StartCoroutine(Action());
    }

	/// <summary>
	/// Children are taken in hierarchy order, so platform and wind column indices follow that
	/// order.
	/// </summary>
	private void GatherGameObjects (ref GameObject[] obs, Transform t) {
		obs = new GameObject[t.childCount];
		for (int i = 0; i < obs.Length; i++) {
			obs[i] = t.GetChild(i).gameObject;
		}
	}

    private void GatherSpawners(ref Spawner[] sps, Transform t) {
        sps = new Spawner[t.childCount];
        for (int i = 0; i < sps.Length; i++) {
            // A child without a Spawner gives a null entry.
            sps[i] = t.GetChild(i).GetComponent<Spawner>();
        }
    }

	/// <summary>
	/// Stops every running state and attack, then resets the arena: intro section, centre and wind
	/// columns deactivated, colour back to startingColor and tension music set to 0, before the
	/// base handling runs.
	/// </summary>
	private void OnSlinkiDeath () {
		StopAllCoroutines();
		gust.Stop();
		introSection.StartDeactivation();
		ChangeColor(startingColor);
		center.StartDeactivation();
		NotificationCentre.PostNotification(this, StaticGlobals.MusicEvent, new Dictionary<string, object>() {{"value", 0f}, {"event", "Tension"}});
		foreach (GameObject ob in windColumns) {
			ob.GetComponent<ActivatorWrapper>().StartDeactivation();
		}
		base.OnSlinkiDeath();
	}

    private void StoreWayPoints(ref Vector3[] wpArray, Transform par) {
        wpArray = new Vector3[par.childCount];
        for (int i = 0; i < wpArray.Length; i++) {
            wpArray[i] = par.GetChild(i).position;
        }
    }

    // Update is called once per frame
    private void Update () {
		// Absolute value because horizontalSpeed carries the direction in its sign.
		animator.SetFloat("speed", Mathf.Abs(kinController.horizontalSpeed));
		animator.SetBool("grounded", kinController.isGrounded);
    }
    #endregion

    #region Specific_Callbacks
    /// <summary>
    /// Idle state that yields one frame and leaves stateFunc unchanged until DoneSpawning or
    /// BeginPhase2 reassigns it.
    /// </summary>
    private IEnumerator Wait() {
        yield return null;
    }

    private void DoneSpawning() {
        stateFunc = Intro;
    }

    /// <summary>
    /// Flies to the first phase 0 waypoint at speed 100, then teleports to the entrance, locks to
    /// the play plane, faces Slinki and moves to the second waypoint, so phase0WP needs at least
    /// two children.
    /// </summary>
    private IEnumerator Intro() {
        introSection.StartActivation();
        yield return StartCoroutine(ReachDestination(phase0WP[0], 100f));
        transform.position = owlEnterance;
        kinController.snapToPlane = true;
        FaceSlinki();
        yield return StartCoroutine(ReachDestination(phase0WP[1], 25f));
        // true also starts the core colour change and the TimeAttack music.
        yield return StartCoroutine(TransformArena(true));
        stateFunc = Phase1;
        yield return null;
    }

    /// <summary>
    /// Set only by Hurt's phase switch: shield up, damage colliders off, gravity 40 and both speeds
    /// zeroed, then WakeUp fires the rise trigger 5 seconds later while the state waits.
    /// </summary>
    private IEnumerator Intro2() {
        ShieldsUp();
        foreach (Collider c in damageColliders) {
            c.enabled = false;
        }
        kinController.gravity = 40f;
        kinController.horizontalSpeed = 0f;
        kinController.verticalSpeed = 0f;
        NotificationCentre.PostNotification(this, StaticGlobals.MusicEvent, new Dictionary<string, object>() {{"value", 0.51f}, {"event", "Tension"}});
        Invoke("WakeUp", 5f);
        stateFunc = Wait;
        yield return null;
    }

    private IEnumerator Phase1() {
        foreach (Collider c in damageColliders) {
            c.enabled = true;
        }
        ShieldsDown();
        while (true) {
            // Schedules Attack after 1 to 5 seconds, which clears patrolling so Patrol stops after
            // its current leg.
            Invoke("Attack", Random.value * 4 + 1);
            yield return StartCoroutine(Patrol(phase2WP));
            // r picks an attack from the cumulative weights. With the starting 0.6, 0.4 and 0, r =
            // 0.3 runs attacks[0], while r = 0.75 passes the i = 1 test (0.6 <= 0.75 < 1.0) and
            // runs attacks[1]. If r lies past the summed weights, no attack runs this cycle.
            float r = Random.value;
            if (r < attackProbs[0]) {
                yield return StartCoroutine(attacks[0]);
            }
            else {
                float lastProb = 0f;
                for (int i = 1; i < attackProbs.Length; i++) {
                    if (r >= lastProb + attackProbs[i - 1] && r < lastProb + attackProbs[i - 1] + attackProbs[i]) {
                        yield return StartCoroutine(attacks[i]);
                        break;
                    }
                    lastProb += attackProbs[i - 1];
                }
            }
            // An iterator that has run to its end can't be started again, so fresh ones are built
            // for the next cycle.
            AttackReset();
        }
    }

	/// <summary>
	/// Order must match attackProbs: 0 energy ball, 1 spawn, 2 blow.
	/// </summary>
	private void AttackReset() {
		attacks[0] = EnergyBallAttack();
		attacks[1] = SpawnAttack();
		attacks[2] = BlowAttack();
	}

    private IEnumerator Phase2() {
        kinController.gravity = 0f;
        // false makes TransformArena activate the centre instead of changing the core.
        yield return StartCoroutine(TransformArena(false));
        ShieldsDown();
        yield return StartCoroutine(Patrol(phase1WP));
        yield return null;
    }

    /// <summary>
    /// Walks to the centre, turns to Vector3.back and holds a shielded energy ball for 3 seconds.
    /// GrowEnergyBall is not awaited; at 7 units per second it reaches 15 in about 2.1 seconds,
    /// inside the wait.
    /// </summary>
    private IEnumerator EnergyBallAttack() {
        Vector3 temp = center.transform.position - transform.position;
        temp.y = 0f;
        yield return StartCoroutine(FaceVector(temp.normalized, 20f));
        yield return StartCoroutine(ReachDestination(center.transform.position, 50f));
        yield return StartCoroutine(FaceVector(Vector3.back, 10f));
        ShieldsUp();
        StartCoroutine(GrowEnergyBall());
        animator.SetBool("spread", true);
        yield return new WaitForSeconds(3f);
        StartCoroutine(ShrinkEnergyBall());
        animator.SetBool("spread", false);
        ShieldsDown();
    }

	/// <summary>
	/// Picks the wind column farthest from the owl (index 0 if none is farther than 0), walks to
	/// that column's WP child, faces the centre and blows until DoneBlowing ends the wait.
	/// </summary>
	private IEnumerator BlowAttack() {
		int index = 0;
		float dist = 0f;
		for (int i = 0; i < windColumns.Length; i++) {
			float newDist = Vector3.Distance(windColumns[i].transform.position, transform.position);
			if (newDist > dist) {
				dist = newDist;
				index = i;
			}
		}
		ActivatorWrapper activator = windColumns[index].GetComponent<ActivatorWrapper>();
		activator.StartActivation();
		Vector3 destination = windColumns[index].transform.Find("WP").position;
		Vector3 temp = destination - transform.position;
		temp.y = 0f;
		yield return StartCoroutine(FaceVector(temp.normalized, 20f));
		yield return StartCoroutine(ReachDestination(destination, 50f));
		temp = center.transform.position - transform.position;
		temp.y = 0f;
		yield return StartCoroutine(FaceVector(temp.normalized, 20f));
		ShieldsUp();
		// DoneBlowing takes 2 to 1, then 1 to 0, so the third call ends the attack.
		blowNum = 2f;
		animator.SetBool("blow", true);
		attacking = true;
		while (attacking) {
			yield return null;
		}
		gust.Stop();
		// Cleanup runs only when the wait ends normally: the grab is aborted, the wind effect
		// hidden and the column deactivated.
		slinki.GetComponent<PlayerController>().AbortGrab();
		animator.SetBool("blow", false);
		wind.gameObject.SetActive(false);
		activator.StartDeactivation();
		ShieldsDown();
	}

	/// <summary>
	/// Same approach as the energy ball, but it waits for DoneAttacking; the enemies themselves are
	/// spawned by PlayScreamSound.
	/// </summary>
	private IEnumerator SpawnAttack() {
		Vector3 temp = center.transform.position - transform.position;
		temp.y = 0f;
		yield return StartCoroutine(FaceVector(temp.normalized, 20f));
		yield return StartCoroutine(ReachDestination(center.transform.position, 50f));
		yield return StartCoroutine(FaceVector(Vector3.back, 10f));
		ShieldsUp();
		animator.SetBool("scream", true);
		attacking = true;
		while (attacking) {
			yield return null;
		}
		animator.SetBool("scream", false);
		ShieldsDown();
	}

    private IEnumerator Flash() {
        // r is 3, 4 or 5 for Random.value below 1, and each flash is followed by 0.5 to 1 second.
        int r = (int) (Random.value * 3) + 3;
        for (int i = 0; i < r; i++) {
            NotificationCentre.PostNotification(this, StaticGlobals.OwlFlash);
            yield return new WaitForSeconds(Random.value * 0.5f + 0.5f);
        }
    }

    /// <summary>
    /// Each pass picks an enemy type and a spawner independently, so one spawner can be reassigned
    /// and activated more than once in a call; integer Random.Range excludes its upper bound.
    /// </summary>
    private void SpawnEnemies(int limit, EnemyControllerBase[] enemyArray, Spawner[] spawnArray) {
        for (int i = 0; i < limit; i++) {
            int eneIndex = Random.Range(0, enemyArray.Length);
            int spaIndex = Random.Range(0, spawnArray.Length);
            spawnArray[spaIndex].spawnObject = enemyArray[eneIndex];
            spawnArray[spaIndex].Activate(null);
        }
    }

    /// <summary>
    /// Both modes walk to the centre, face back, spread and shake the camera; true adds music, the
    /// energy sound and ChangeCore, and false activates the centre.
    /// </summary>
    private IEnumerator TransformArena(bool init) {
        yield return StartCoroutine(ReachDestination(center.transform.position, kinController.runSpeed));
        if (init) {
            NotificationCentre.PostNotification(this, StaticGlobals.MusicEvent, new Dictionary<string, object>() {{"event", "TimeAttack"}, {"value", 0.6f}});
        }
        yield return StartCoroutine(FaceVector(Vector3.back, 5f));
        animator.SetBool("spread", true);
        Utils.PlayOneShotSound("event:/Level/OBJT_shake", transform.position);
        if (init) {
            Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_energy_up", transform.position);
        }
        StaticGlobals.GameplayCamera.Shake(2f, 0.5f, 16f);
        if (init) {
            // Not awaited, so the core change continues past the 2-second wait.
            StartCoroutine(ChangeCore());
        }
        else {
            center.StartActivation();
        }
        yield return new WaitForSeconds(2f);
        animator.SetBool("spread", false);
    }

    /// <summary>
    /// Sets the column's _Speed to 0.5 and fades the colours over about 2 seconds. It then lowers
    /// _Speed by 0.05 per second back to the saved value, which takes 8 seconds from 0.1. If the
    /// saved value is 0.5 or more, the loop is skipped and the value restored.
    /// </summary>
    private IEnumerator ChangeCore() {
        float oldVal = energyColumn.column.GetFloat("_Speed");
        energyColumn.column.SetFloat("_Speed", 0.5f);
        yield return StartCoroutine(ChangeColorAnimated(startingColor, damageGradient.Evaluate(0f), 0.5f));
        while (energyColumn.column.GetFloat("_Speed") > oldVal) {
            float amount = energyColumn.column.GetFloat("_Speed") - (0.05f * Time.deltaTime);
            energyColumn.column.SetFloat("_Speed", amount);
            yield return null;
        }
        energyColumn.column.SetFloat("_Speed", oldVal);
    }

	/// <summary>
	/// Sets godMode on HealthSystem and shows the invincibility effect; ShieldsDown reverses both.
	/// </summary>
	private void ShieldsUp () {
		health.godMode = true;
		invincibility.gameObject.SetActive(true);
	}

	private void ShieldsDown() {
		health.godMode = false;
		invincibility.gameObject.SetActive(false);
	}

    private void WakeUp() {
        animator.SetTrigger("rise");
    }

    private void BeginPhase2() {
        NotificationCentre.PostNotification(this, StaticGlobals.MusicEvent, new Dictionary<string, object>() {{"value", 0f}, {"event", "Tension"}});
        stateFunc = Phase2;
    }

	private void DoneAttacking() {
		attacking = false;
	}

	private void DoneBlowing () {
		if (blowNum == 0) {
			slinki.GetComponent<PlayerController>().UnPull();
			attacking = false;
		}
		else {
			blowNum--;
		}
	}

	// Used to trigger animations
	private void PlayFlySound () {
		Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_fly", transform.position);
	}

	private void PlayScreamSound() {
		// The ground count is at least 1; with 5 spawners a value of 0.5 gives (int)(0.5 * 3 + 1)
		// = 2. The air count can be 0.
		int groundEnemyNum = (int) (Random.value * (groundSpawners.Length - 2) + 1f);  // This avoids a situation where there are no ground enemies
		int airEnemyNum = (int) (Random.value * (airSpawners.Length - 1));
		SpawnEnemies(groundEnemyNum, groundEnemies, groundSpawners);
		SpawnEnemies(airEnemyNum, airEnemies, airSpawners);
		StartCoroutine(Flash());
		Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_scream", transform.position);
	}

	// Used to trigger animations
	private void PlayScreamSoundOnly() {
		Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_scream", transform.position);
	}

	// Used to trigger animations
    private void PlaySpreadSound() {
        Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_spread", transform.position);
    }

	// Used to trigger animations
    private void PlayWakeUpSound() {
        Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_wake_up", transform.position);
    }

	// Used to trigger animations
	private void PlayWhutSound() {
		Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_whut", transform.position);
	}

	// Used to trigger animations
	private void PlayHit1Sound() {
		Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_hit1", transform.position);
	}

	// Used to trigger animations
	private void PlayHit2Sound() {
		Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_hit2", transform.position);
	}

	/// <summary>
	/// Starts the gust and wind effect, turns the wind zone horizontally toward the centre, and
	/// pulls Slinki along x by the sign of that direction (Mathf.Sign gives 1 for 0).
	/// </summary>
	private void PullSlinki() {
		gust.Play();
		Utils.PlayOneShotSound("event:/Peckermon/NPCP_fly", transform.position);
		Vector3 dir = center.transform.position - transform.position;
		dir.y = 0f;
		wind.gameObject.SetActive(true);
		windZone.transform.rotation = Quaternion.LookRotation(dir.normalized);
		float horizDir = Mathf.Sign(dir.x);
		slinki.GetComponent<PlayerController>().WindPull(horizDir);
	}

    private void StartCrumbling() {
       // Starts a crumble only while fewer than two platforms are listed. CrumblePlatform adds its
       // index after at least one frame, so calls in the same frame see the same count.
       if (indexes.Count + 1 <= 2) {
            StartCoroutine(CrumblePlatform());
        }
    }

    private IEnumerator UnCrumble() {
        if (indexes.Count > 0) {
            // Restores a random listed platform; it stays listed 5 more seconds, so
            // CrumblePlatform can't pick it again while it comes back.
            int ind = indexes[(int) (Random.value * indexes.Count)];
            platforms[ind].GetComponent<UndissolveOnActivate>().Activate(null);
            foreach (ActivateGameObject obj in platforms[ind].GetComponentsInChildren<ActivateGameObject>(true)) {
                obj.Activate(null);
            }
            yield return new WaitForSeconds(5f);
            indexes.Remove(ind);
        }
    }

    private IEnumerator CrumblePlatform() {
        int index = 0;
        // Rerolls a random index each frame until it finds one not already crumbled.
        do {
            index = (int) (Random.value * platforms.Length);
            yield return null;
        } while (indexes.Contains(index));
        indexes.Add(index);
        platforms[index].GetComponent<UndissolveOnActivate>().DeActivate(null);
        foreach (ActivateGameObject obj in platforms[index].GetComponentsInChildren<ActivateGameObject>(true)) {
            obj.DeActivate(null);
        }
    }

    private IEnumerator GrowEnergyBall() {
        Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_ball_grow", transform.position);
        damageBall.SetActive(true);
        float localScale = 0;
        // Growing from 0 to 15 at 7 per second takes about 2.1 seconds; the exact final size is
        // set after the loop.
        while (localScale < 15) {
            damageBall.transform.localScale = new Vector3(localScale, localScale, localScale);
            localScale += 7f * Time.deltaTime;
            yield return null;
        }
        damageBall.transform.localScale = new Vector3(15f, 15f, 15f);
        yield return null;
    }

    private IEnumerator ShrinkEnergyBall() {
        Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_ball_shrink", transform.position);
        float localScale = 15;
        // Shrinking from 15 to 0 at 60 per second takes 0.25 seconds, after which the ball is
        // zeroed and deactivated.
        while (localScale > 0) {
            damageBall.transform.localScale = new Vector3(localScale, localScale, localScale);
            localScale -= 60 * Time.deltaTime;
            yield return null;
        }
        damageBall.transform.localScale = new Vector3(0, 0, 0);
        damageBall.SetActive(false);
        yield return null;
    }
    
	// Helper functions below!
    private void Attack() {
        patrolling = false;
    }
    
	/// <summary>
	/// We need this to have the owl walk to his desired location
	/// </summary>
	/// <param name="patrolPoints">An array of points describing where the owl should walk</param>
	/// <returns>It's a coroutine! Nuff said</returns>
	private IEnumerator Patrol(Vector3[] patrolPoints) {
		int patrolIndex = 0;
		patrolling = true;
		while (patrolling) {
			// The heading is flattened before turning. patrolling is checked only between legs,
			// and the index wraps by modulo, so the array must not be empty.
			Vector3 temp = patrolPoints[patrolIndex] - transform.position;
			temp.y = 0f;
			yield return StartCoroutine(FaceVector(temp.normalized, 20f));
			yield return StartCoroutine(ReachDestination(patrolPoints[patrolIndex], kinController.runSpeed));
			patrolIndex = (patrolIndex + 1) % patrolPoints.Length;
		}
	}
	
	/// <summary>
	/// Makes the owl face a specified vector.
	/// </summary>
	/// <param name="vec">The vector the owl should face (will normalize if not already)</param>
	/// <param name="speed">Speed at which owl should rotate (scales value more or less linearly)</param>
	/// <returns>It's a coroutine! Nuff said</returns>
	private IEnumerator FaceVector(Vector3 vec, float speed) {
        // Ends within a degree and then snaps, as rounding can keep the dot product just under 1;
        // vec must be normalised or the loop may never end.
        while (Vector3.Dot(transform.forward, vec) < 0.9999f) {
            // Lerp clamps its factor at 1, so a high speed or a long frame turns fully in one
            // step.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(vec), speed * Time.deltaTime);
            yield return null;
        }
        transform.rotation = Quaternion.LookRotation(vec);
	}
	
	/// <summary>
	/// Sends only the x and y of the direction to the controller, stops within 2 units, and zeroes
	/// both speeds on arrival.
	/// </summary>
	private IEnumerator ReachDestination(Vector3 destination, float speed) {
		while (Vector3.Distance(transform.position, destination) > 2f) {
			Vector3 dir = (destination - transform.position).normalized;
			kinController.horizontalSpeed = dir.x * speed;
			kinController.verticalSpeed = dir.y * speed;
			yield return null;
		}
		kinController.horizontalSpeed = 0f;
		kinController.verticalSpeed = 0f;
	}

    // This animation shows that the sphere has all been connected!
    private IEnumerator RaysAnimation() {
        foreach (Renderer ren in rays) {
            ren.gameObject.SetActive(true);
        }
        float amount = 0f;
        // Alpha rises 0.01 per second, so reaching 1 takes 100 seconds of scaled time.
        while (amount < 1) {
            foreach (Renderer ren in rays) {
                Color c = ren.material.GetColor("_TintColor");
                ren.material.SetColor("_TintColor", new Color(c.r, c.g, c.b, amount));
            }
            amount += 0.01f * Time.deltaTime;
            yield return null;
        }
        foreach (Renderer ren in rays) {
            Color c = ren.material.GetColor("_TintColor");
            ren.material.SetColor("_TintColor", new Color(c.r, c.g, c.b, 1f));
        }
    }
    #endregion

    #region Func_Triggered_Callbacks
    /// <summary>
    /// Stops all states, slows time to 0.3 and restores it after 1 second of scaled time, about 3.3
    /// seconds real. It also releases Slinki's transport, plays the death effects, fades to
    /// deadColor and saves the gameBeat unlockable.
    /// </summary>
    private void Die () {
        StopAllCoroutines();
		gust.Stop();
        NotificationCentre.PostNotification(this, StaticGlobals.MusicEvent, new Dictionary<string, object>() {{"value", 0.51f}, {"event", "Tension"}});
        Time.timeScale = 0.3f;
        Invoke("RestoreTime", 1f);
        center.StartDeactivation();
		slinki.GetComponent<KinematicController>().transport = null;
        animator.SetTrigger("die");
        StaticGlobals.GameplayCamera.Shake(2f, 0.2f, 16f);
        StartCoroutine(FaceVector(Vector3.back, 5f));
        StartCoroutine(ReachDestination(center.transform.position, kinController.runSpeed));
        StartCoroutine(ChangeColorAnimated(damageGradient.Evaluate(1), deadColor, 0.5f));
		StaticGlobals.GetUnlockables().gameBeat = true;
		StaticGlobals.SaveUnlockables();
    }

	private void SpawnEnergyBall() {
		slinki.GetComponent<KinematicController>().transport = null;
		Utils.PlayOneShotSound("event:/Mr. Owl/NPCM_ball", transform.position);
		StartCoroutine(RaysAnimation());
		inverterSphere.SetActive(true);
	}

    /// <summary>
    /// amount goes from 0 to 1 at speed per second, so 0.5 takes 2 seconds and 0.6 about 1.7; the
    /// end colour is set exactly afterwards.
    /// </summary>
    private IEnumerator ChangeColorAnimated(Color start, Color end, float speed) {
        float amount = 0f;
        while (amount < 1) {
            ChangeColor(start, end, amount);
            amount += speed * Time.deltaTime;
            yield return null;
        }
        ChangeColor(end);
    }

    private void Hurt() {
        animator.SetTrigger("damage");
        // normal is the fraction of health lost, and the start colour uses one more HP. With maxHp
        // 8 and currentHp 7, normal is 0.125, so the weights move from 0.6, 0.4, 0 to 0.55, 0.45,
        // 0.
        float normal = 1f - (float) health.currentHp / health.maxHp;
        Color from = damageGradient.Evaluate(1 - (float)(1 + health.currentHp) / health.maxHp), to = damageGradient.Evaluate(normal);
        StartCoroutine(ChangeColorAnimated(from, to, 0.6f));
        // Each branch leaves the weight sum unchanged: -0.05 + 0.05, -0.025 - 0.05 + 0.075, and
        // -0.05 + 0.05.
        if (normal < 0.25f) {
            attackProbs[0] -= 0.05f;
            attackProbs[1] += 0.05f;
        }
        else if (normal >= 0.25f && normal < 0.5f) {
            attackProbs[0] -= 0.025f;
            attackProbs[1] -= 0.05f;
            attackProbs[2] += 0.075f;
        }
        else if (normal >= 0.5f && normal < 0.75f) {
            attackProbs[0] -= 0.05f;
            attackProbs[2] += 0.05f;
        }
        else if (normal == 0.75f) {
			// Every attack's visible state is undone here by hand, since the attack coroutine
			// stopped below can't reach its own cleanup.
			slinki.GetComponent<PlayerController>().AbortGrab();
			animator.SetBool("blow", false);
			wind.gameObject.SetActive(false);
			foreach (GameObject obj in windColumns) {
				obj.GetComponent<ActivatorWrapper>().StartDeactivation();
			}
			animator.SetBool("scream", false);
			damageBall.transform.localScale = new Vector3(0f, 0f, 0f);
			gust.Stop();
            damageBall.SetActive(false);
            animator.SetBool("spread", false);
            animator.SetTrigger("phase");
            // Stops the running attack coroutines and the colour fade with them, restarts the fade,
            // then restarts Action in Intro2.
            StopAllCoroutines();
            StartCoroutine(ChangeColorAnimated(from, to, 0.6f));
            stateFunc = Intro2;
            patrolling = false;
            StartCoroutine(Action());
            // Slow motion for 1 second of scaled time, as in Die.
            Time.timeScale = 0.3f;
            Invoke("RestoreTime", 1f);
        }
    }

	private void RestoreTime() {
		Time.timeScale = 1f;
	}
    #endregion

    #region Helper_Functions
    private void ChangeColor(Color newColor) {
        // Each ray keeps its own alpha, so colour changes don't undo the fade set by
        // RaysAnimation.
        energyColumn.column.SetColor("_OutlineColor", newColor);
        foreach (Material ray in energyColumn.rays) {
            Color alpha = ray.GetColor("_TintColor");
            alpha = new Color(newColor.r, newColor.g, newColor.b, alpha.a);
            ray.SetColor("_TintColor", alpha);
        }
        energyColumn.light.color = newColor;
    }

    private void ChangeColor(Color start, Color end, float alpha) {
        Color newColor = Color.Lerp(start, end, alpha);
        ChangeColor(newColor);
    }
    #endregion

    #region Internal_Structs
    /// <summary>
    /// Filled once in Start; ChangeColor and ChangeCore write to these materials and the light.
    /// </summary>
    protected struct EnergyColumn {
        public Material column;
        public Material[] rays;
        public Light light;
    }
    #endregion

    #region Gizmo_Callbacks
    /// <summary>
    /// Adds a red wire sphere of radius maximumSphereSize around the spawn point on top of the base
    /// gizmos.
    /// </summary>
    public override void DrawGizmos (Vector3 spawnPoint) {
        base.DrawGizmos(spawnPoint);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(spawnPoint, maximumSphereSize);
    }
    #endregion
}
