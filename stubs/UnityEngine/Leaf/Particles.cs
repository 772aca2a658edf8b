// Stand-in for Unity's ParticleSystem and legacy ParticleEmitter (not Unity): the live particles are what the host or a test puts in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public float lifetime;
			public float startLifetime;
		}

		public int maxParticles = 1000;
		public List<Particle> particles = new List<Particle>();

		public int GetParticles(Particle[] array)
		{
			int n = Math.Min(particles.Count, array.Length);
			particles.CopyTo(0, array, 0, n);
			return n;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
