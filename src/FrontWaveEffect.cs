/*
 * On Start, tints every particle system listed in particleSystems from the track's particle
 * gradient and sets their emission over time to zero.
 */
using UnityEngine;

public class FrontWaveEffect : GameEffect
{
	[Header("Front wave")]
	public ParticleSystem leftParticles;
	public ParticleSystem rightParticles;
	public ParticleSystem middleParticles;
	public void Start()
	{
		SetParticleColor(The.generateTrack.particleGradient);
		foreach (ParticleSystem ps in particleSystems)
		{
			ParticleSystem.EmissionModule em = ps.emission;
			em.rateOverTime = 0;
		}
	}
}
