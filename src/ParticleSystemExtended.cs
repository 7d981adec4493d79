/*
 * Adds particle collision against a list of sphere colliders, running after each frame's update
 * and also in edit mode. Each LateUpdate makes sure the system and buffer exist, then reads the
 * live particles. Any particle inside a sphere is pushed out to its surface, and the collision
 * module's bounce and dampen constants are applied. The particles are then written back.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemExtended : MonoBehaviour
{
	[Header("Collisions")]
	public bool useDynamicParticleSize;

	public List<SphereCollider> sphereColliders = new List<SphereCollider>();

	internal ParticleSystem system;

	private ParticleSystem.Particle[] particles;

	private void LateUpdate()
	{
		Init();
		if (!system || !system.isPlaying)
		{
			return;
		}
		// GetParticles fills the buffer and returns how many particles are live. Only that many
		// are written back at the end.
		int particleCount = system.GetParticles(this.particles);
		ParticleSystem.CollisionModule collision = system.collision;
		if (collision.enabled && sphereColliders != null && sphereColliders.Count > 0)
		{
			for (int i = 0; i < particleCount; i++)
			{
				ParticleSystem.Particle particle = this.particles[i];
				float particleRadius = collision.radiusScale;
				if (useDynamicParticleSize)
				{
					particleRadius *= particle.GetCurrentSize(system);
				}
				foreach (SphereCollider sphereCollider in sphereColliders)
				{
					Vector3 sphereCenter = sphereCollider.transform.position + sphereCollider.transform.rotation * sphereCollider.center;
					// The overlap test is whether the distance is below the sphere radius plus the
					// particle radius. For example, a radius of 1 with a particle radius of 0.2
					// catches particles whose centres are closer than 1.2.
					if (!(Vector3.Distance(particle.position, sphereCenter) < sphereCollider.radius + particleRadius))
					{
						continue;
					}
					Vector3 outward = (particle.position - sphereCenter).normalized;
					this.particles[i].position = sphereCenter + outward * (sphereCollider.radius + particleRadius);
					ParticleSystem.MinMaxCurve bounce = collision.bounce;
					// Bounce replaces the velocity with an outward speed, but only in Constant or
					// TwoConstants mode and only when some constant is nonzero. Other curve modes
					// leave the velocity as it is.
					if (bounce.constant != 0f || bounce.constantMax != 0f || bounce.constantMin != 0f)
					{
						switch (bounce.mode)
						{
						case ParticleSystemCurveMode.Constant:
							this.particles[i].velocity = outward * bounce.constant;
							break;
						case ParticleSystemCurveMode.TwoConstants:
							this.particles[i].velocity = outward * Random.Range(bounce.constantMin, bounce.constantMax);
							break;
						}
					}
					ParticleSystem.MinMaxCurve dampen = collision.dampen;
					if (dampen.constant == 0f && dampen.constantMax == 0f && dampen.constantMin == 0f)
					{
						continue;
					}
					switch (dampen.mode)
					{
					case ParticleSystemCurveMode.Constant:
						// Dampen subtracts a share of the velocity read before this collision,
						// scaled by frame time, from whatever velocity the bounce left.
						this.particles[i].velocity -= particle.velocity * dampen.constant * Time.deltaTime;
						break;
					case ParticleSystemCurveMode.TwoConstants:
						this.particles[i].velocity -= particle.velocity * Random.Range(dampen.constantMin, dampen.constantMax) * Time.deltaTime;
						break;
					}
				}
			}
		}
		system.SetParticles(this.particles, particleCount);
	}

	private void Init()
	{
		if (system == null)
		{
			system = GetComponent<ParticleSystem>();
		}
		if (particles == null || particles.Length < system.main.maxParticles)
		{
			particles = new ParticleSystem.Particle[system.main.maxParticles];
		}
	}
}
