// Stand-in for UnityEngine.ParticleSystem: its settings, modules, play state and a plain list of particles (nothing is simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class ParticleSystem : Component {
		// The settings the modules write through to; Instantiate copies them.
		MinMaxCurve rateOverTimeValue = 10f;
		int maxParticlesValue = 1000;
		MinMaxGradient startColorValue = new MinMaxGradient (Color.white, Color.white);
		bool collisionEnabled;
		float collisionRadiusScale = 1f;
		MinMaxCurve collisionBounce = 1f;
		MinMaxCurve collisionDampen = 0f;
		// A copy starts stopped and empty.
		readonly List<Particle> particles = new List<Particle> ();
		[NonSerialized] bool playing;

		// Play and Stop act on the child systems too, as Unity's default does.
		public void Play () {
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem> (true))
				ps.playing = true;
		}

		public void Stop () {
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem> (true))
				ps.playing = false;
		}

		public bool isPlaying => playing && gameObject.activeInHierarchy;

		public EmissionModule emission => new EmissionModule (this);

		public MainModule main => new MainModule (this);

		public CollisionModule collision => new CollisionModule (this);

		// The old API: the start colour as one colour.
		public Color startColor {
			get { return startColorValue.color; }
			set { startColorValue = new MinMaxGradient (value, value); }
		}

		// Copies the live particles into the array, as many as fit, and gives how many were copied.
		public int GetParticles (Particle[] particles) {
			int count = Mathf.Min (this.particles.Count, particles.Length);
			this.particles.CopyTo (0, particles, 0, count);
			return count;
		}

		// The system's particles become the first size of the array.
		public void SetParticles (Particle[] particles, int size) {
			this.particles.Clear ();
			for (int i = 0; i < size && i < particles.Length && i < maxParticlesValue; i++)
				this.particles.Add (particles[i]);
		}

		public struct EmissionModule {
			readonly ParticleSystem system;

			internal EmissionModule (ParticleSystem system) {
				this.system = system;
			}

			public MinMaxCurve rateOverTime {
				get { return system.rateOverTimeValue; }
				set { system.rateOverTimeValue = value; }
			}
		}

		public struct MainModule {
			readonly ParticleSystem system;

			internal MainModule (ParticleSystem system) {
				this.system = system;
			}

			public int maxParticles {
				get { return system.maxParticlesValue; }
				set { system.maxParticlesValue = value; }
			}
		}

		public struct CollisionModule {
			readonly ParticleSystem system;

			internal CollisionModule (ParticleSystem system) {
				this.system = system;
			}

			public bool enabled {
				get { return system.collisionEnabled; }
				set { system.collisionEnabled = value; }
			}

			public float radiusScale {
				get { return system.collisionRadiusScale; }
				set { system.collisionRadiusScale = value; }
			}

			public MinMaxCurve bounce {
				get { return system.collisionBounce; }
				set { system.collisionBounce = value; }
			}

			public MinMaxCurve dampen {
				get { return system.collisionDampen; }
				set { system.collisionDampen = value; }
			}
		}

		// A value given as one constant or as two to pick between; constant is the upper one.
		public struct MinMaxCurve {
			public ParticleSystemCurveMode mode;
			public float constantMin;
			public float constantMax;

			public float constant {
				get { return constantMax; }
				set { constantMax = value; }
			}

			public static implicit operator MinMaxCurve (float constant) {
				return new MinMaxCurve { mode = ParticleSystemCurveMode.Constant, constantMax = constant };
			}
		}

		// A colour given as two to pick between; color is the upper one.
		public struct MinMaxGradient {
			Color colorMax;

			public MinMaxGradient (Color min, Color max) {
				colorMax = max;
			}

			public Color color {
				get { return colorMax; }
				set { colorMax = value; }
			}
		}

		public struct Particle {
			public Vector3 position;
			public Vector3 velocity;
			public float startSize;

			// No size-over-lifetime here, so a particle keeps its start size.
			public float GetCurrentSize (ParticleSystem system) {
				return startSize;
			}
		}
	}

	public enum ParticleSystemCurveMode {
		Constant = 0,
		TwoConstants = 3
	}
}
