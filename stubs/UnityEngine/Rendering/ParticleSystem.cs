// Stand-in for UnityEngine's ParticleSystem: play state, settings and a list of particles that Emit adds and that age
// (move by their velocity, die at the end of their lifetime) in scaled time whenever they are looked at; nothing is
// emitted on its own and nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float lifetime, startLifetime, size; // lifetime: the time it has left
            public Color color;
        }

        public bool enableEmission = true, playOnAwake = true;
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f;
        public Color startColor = Color.white;
        List<Particle> particles = new List<Particle>();
        float agedTo;
        int? state; // 0 stopped, 1 playing, 2 paused; unset: as playOnAwake says

        internal override void OnAdded() { state = null; agedTo = Time.time; }

        int State => state ?? (playOnAwake ? 1 : 0);
        public bool isPlaying => State == 1;
        public bool isStopped => State == 0;
        public int particleCount { get { Age(); return particles.Count; } }

        // As in Unity, these act on the child systems too unless told not to.
        public void Play(bool withChildren = true) => Each(withChildren, p => p.Set(1));
        public void Stop(bool withChildren = true) => Each(withChildren, p => p.Set(0));
        public void Pause(bool withChildren = true) => Each(withChildren, p => p.Set(2));

        void Set(int s) { Age(); state = s; }
        void Each(bool withChildren, Action<ParticleSystem> act)
        {
            if (!withChildren) act(this);
            else foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }

        // New particles at the transform's position, moving along its forward at startSpeed.
        public void Emit(int count)
        {
            Age();
            for (int i = 0; i < count; i++)
                particles.Add(new Particle
                {
                    position = transform.position, velocity = transform.forward * startSpeed,
                    lifetime = startLifetime, startLifetime = startLifetime, size = startSize, color = startColor
                });
        }

        public int GetParticles(Particle[] into)
        {
            Age();
            int n = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, n);
            return n;
        }

        public void SetParticles(Particle[] from, int size)
        {
            Age();
            particles = new List<Particle>(from.AsSpan(0, Math.Min(size, from.Length)).ToArray());
        }

        // A paused system keeps its particles as they are.
        void Age()
        {
            float dt = Time.time - agedTo;
            agedTo = Time.time;
            if (dt <= 0f || State == 2) return;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var p = particles[i];
                p.lifetime -= dt;
                p.position += p.velocity * dt;
                if (p.lifetime <= 0f) particles.RemoveAt(i);
                else particles[i] = p;
            }
        }
    }
}
