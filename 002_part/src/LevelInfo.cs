using UnityEngine;
using System;

/// <summary>
/// What a level knows about itself: the level after it, its camouflage ramp, its score and its clock.
/// The time bonus gives bonusPerSecond points for each whole second under parTime.
/// </summary>
[Serializable]
public class LevelInfo {

	public string nextLevel;
	public Texture camoPattern;
	public int parTime = 300;
	public int bonusPerSecond = 10;

	public int CurrentScore { get; set; }

	[NonSerialized]
	public Watch levelWatch = new Watch();

	/// <summary>
	/// E.g. par 180 s, 10 points a second and a finish at 130.4 s give 500. The clock is stopped at
	/// level complete, so every later read gives the same value.
	/// </summary>
	public int GetTimeBonus() {
		return Mathf.Max(0, parTime - (int)levelWatch.Elapsed.TotalSeconds) * bonusPerSecond;
	}

	/// <summary>
	/// A stopwatch on the game's scaled clock (Time.time), so it stands still while the game is paused.
	/// </summary>
	public class Watch {
		private double elapsed;
		private float startedAt;
		private bool running;

		public TimeSpan Elapsed {
			get { return TimeSpan.FromSeconds(elapsed + (running ? Time.time - startedAt : 0f)); }
		}

		public void Start() {
			if (running) return;
			startedAt = Time.time;
			running = true;
		}

		public void Stop() {
			elapsed = Elapsed.TotalSeconds;
			running = false;
		}
	}
}
