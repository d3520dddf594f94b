using UnityEngine;

/// <summary>
/// While enabled, pulls the live particles of the particle systems on this object and its children toward target.
/// </summary>
public class ParticleConverge : MonoBehaviour {
	public Transform target;
	// Units per second.
	public float speed = 5f;
	ParticleSystem.Particle[] particles = new ParticleSystem.Particle[0];

	void Update() {
		if (target == null) return;
		foreach (var system in GetComponentsInChildren<ParticleSystem>()) {
			if (particles.Length < system.particleCount)
				particles = new ParticleSystem.Particle[system.particleCount];
			int count = system.GetParticles(particles);
			for (int i = 0; i < count; i++)
				particles[i].position = Vector3.MoveTowards(particles[i].position, target.position, speed * Time.deltaTime);
			system.SetParticles(particles, count);
		}
	}
}
