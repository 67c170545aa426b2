/*
 * Aims this object at m_target and sets the particle system's emission rate and start speed from
 * the distance to the target, so that particles cover that distance in one lifetime. TravelTime
 * exposes the resulting crossing time.
 */
using UnityEngine;
using DG.Tweening;
using PelbeLor.Library;
using BPProtocol;


public class ParticleShooter : MonoBehaviour
{
    public ParticleSystem m_particleSystem;
    public Transform m_target;

    ParticleSystem.Particle[] m_particles;

    public float m_travelDistance;
	float		m_travelTime;
	public float TravelTime { get{ return m_travelTime; } }

	public void Shoot()
	{
		transform.LookAt(m_target);
		m_travelDistance = Vector3.Distance(m_target.transform.position, transform.position);
		
		// A zero distance returns early, which avoids dividing by it and keeps the previous
		// particle settings and TravelTime.
		if(Mathf.Approximately(m_travelDistance, 0) == true)
		{
			return;
		}
		
		// One particle per second for every 25 units of distance; for example, 100 units gives 4.
		m_particleSystem.emissionRate	= m_travelDistance / 25f;
		m_particleSystem.startSpeed		= m_travelDistance / m_particleSystem.startLifetime;
		// By construction this equals startLifetime: distance / (distance / lifetime).
		m_travelTime					= m_travelDistance / m_particleSystem.startSpeed;
		
		m_particles = new ParticleSystem.Particle[m_particleSystem.maxParticles];
	}
}
