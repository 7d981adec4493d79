// Stands in for Unity's UnityEngine.Random; seeded from UNITY_RANDOM_SEED when that is set.
using System;

namespace UnityEngine {
	public static class Random {
		static System.Random rng = Create();

		static System.Random Create () {
			string seed = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED");
			if (!string.IsNullOrEmpty(seed)) return new System.Random(int.Parse(seed));
			return new System.Random();
		}

		// 0 and 1 both included, as in Unity.
		public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

		public static float Range (float minInclusive, float maxInclusive) {
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// max is excluded; with min > max the result lies in (max, min].
		public static int Range (int minInclusive, int maxExclusive) {
			return (int)(minInclusive + (long)(rng.NextDouble() * ((long)maxExclusive - minInclusive)));
		}

		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					Vector3 p = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
