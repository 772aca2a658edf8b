/*
 * Plays XAudio on each physics step in which the particle system on the same object holds more
 * live particles than it did on the step before. Start sizes a reused particle buffer to the
 * system's maximum count, and FixedUpdate fills that buffer and compares the live count with
 * lastAlive.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class ParticleSound : MonoBehaviour
{
	public ParticleSystem m_System;
	public ParticleSystem.Particle[] m_Particles;
	public int numParticlesAlive;
	public AudioSource XAudio;
	public float timeAlive;
	public int lastAlive;
	public ParticleSound()
	{
	}


	public virtual void Start()
	{
		m_System = GetComponent<ParticleSystem>();
		m_Particles = new ParticleSystem.Particle[m_System.maxParticles];
	}


	public virtual void FixedUpdate()
	{
		numParticlesAlive = m_System.GetParticles(m_Particles);
		for (int i = 0; i < numParticlesAlive; i++)
		{
			timeAlive = m_Particles[i].startLifetime - m_Particles[i].lifetime;
		}
		if (numParticlesAlive > lastAlive)
		{
			XAudio.Play();
		}
		lastAlive = numParticlesAlive;
	}
}
