using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the level: spawns the player at the start checkpoint, hands it the controls when the spawn
/// ends, takes a life on each death and respawns at the active checkpoint or ends the game, keeps the
/// score and the level clock, and stops the game while it is paused.
/// </summary>
[RequireComponent(typeof(LivesManager))]
public class LevelManager : MonoBehaviour {

	public Checkpoint startCheckpoint;
	public LevelInfo LevelInfo = new LevelInfo();
	public AimCursor Cursor;

	private static LevelManager instance;
	private Checkpoint current;
	private float timeScaleBeforePause = 1f;

	/// <summary>
	/// Scripts whose Awake runs before this one's (CameraBehavior) still find the scene's manager.
	/// </summary>
	public static LevelManager Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<LevelManager>();
			return instance;
		}
	}

	/// <summary>
	/// The start checkpoint until Checkpoint.OnTriggerEnter sets another.
	/// </summary>
	public Checkpoint currentCheckpoint {
		get {
			if (current == null)
				current = startCheckpoint;
			return current;
		}
		set { current = value; }
	}

	void Awake() {
		instance = this;
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiSpawnEndEvent);
		NotificationCentre.AddObserver(this, StaticGlobals.SlinkiDeathEvent);
		NotificationCentre.AddObserver(this, StaticGlobals.AddScore);
		NotificationCentre.AddObserver(this, StaticGlobals.LevelComplete);
		NotificationCentre.AddObserver(this, StaticGlobals.PauseEvent);
		NotificationCentre.AddObserver(this, StaticGlobals.UnPauseEvent);
		NotificationCentre.AddObserver(this, StaticGlobals.LoadEvent);
	}

	IEnumerator Start() {
		LevelInfo.levelWatch.Start();
		// A frame later every Start has run, so FollowSlinki already observes the spawn.
		yield return null;
		currentCheckpoint.SpawnSlinki();
	}

	void OnSlinkiSpawnEnd() {
		StaticGlobals.Slinki.GetComponent<PlayerController>().EnableAllInteractions();
	}

	void OnSlinkiDeath(Notification not) {
		// Removed at the end of this frame; StaticGlobals.Slinki then finds the next player.
		if (not.sender != null)
			Destroy(not.sender.gameObject);
		NotificationCentre.PostNotification(this, StaticGlobals.SlinkiLoseLife, new Dictionary<string, object> {
			{ "lives", -1 } });
		if (LivesManager.Lives > 0)
			StartCoroutine(Respawn());
		else
			StaticGlobals.ShowGameOver();
	}

	IEnumerator Respawn() {
		yield return null;
		Checkpoint.activeCheckpoint.SpawnSlinki();
	}

	void OnAddScore(Notification not) {
		AddScore(not.data["points"] as string, not.sender.gameObject);
	}

	/// <summary>
	/// The egg is recorded in the session once and saved, then its points are awarded.
	/// </summary>
	public void SaveCollectable(ItemCollectable collectable) {
		var session = StaticGlobals.GetCurrentGameSession();
		if (!session.collectablesGotten.Contains(collectable.eggId))
			session.collectablesGotten.Add(collectable.eggId);
		StaticGlobals.SaveCurrentGameSession();
		AddScore(collectable.pointsToAdd, collectable.gameObject);
	}

	private void AddScore(string points, GameObject reference) {
		// ScoreGUI re-reads CurrentScore on OnUpdateScoreCounter, so it is raised first.
		LevelInfo.CurrentScore += int.Parse(points);
		NotificationCentre.PostNotification(this, StaticGlobals.UpdateScoreCounter);
		NotificationCentre.PostNotification(this, StaticGlobals.ShowScorePopup, new Dictionary<string, object> {
			{ "reference", reference }, { "points", points } });
	}

	void OnLevelComplete() {
		LevelInfo.levelWatch.Stop();
	}

	void OnPause() {
		timeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0f;
	}

	void OnUnPause() {
		Time.timeScale = timeScaleBeforePause;
	}

	/// <summary>
	/// LoadScreen waits a second of game time, so a load asked for from the pause menu resumes first.
	/// </summary>
	void OnLoadEvent() {
		if (StaticGlobals.IsPaused)
			StaticGlobals.UnPauseGame(false);
	}
}
