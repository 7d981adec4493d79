// Stands in for Unity's UnityEngine.Mathf (float maths helpers).
using System;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = MathF.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Tan (float f) { return MathF.Tan(f); }
		public static float Sqrt (float f) { return MathF.Sqrt(f); }
		public static float Pow (float f, float p) { return MathF.Pow(f, p); }

		public static float Abs (float f) { return Math.Abs(f); }

		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }

		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static int Max (params int[] values) {
			if (values.Length == 0) return 0;
			int m = values[0];
			for (int i = 1; i < values.Length; i++) if (values[i] > m) m = values[i];
			return m;
		}

		public static float Sign (float f) { return f >= 0f ? 1f : -1f; }

		// Math.Round rounds halves to even, as Unity does.
		public static int RoundToInt (float f) { return (int)Math.Round(f); }
		public static int FloorToInt (float f) { return (int)Math.Floor(f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling(f); }

		public static float Clamp (float value, float min, float max) {
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}
		public static int Clamp (int value, int min, int max) {
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}
		public static float Clamp01 (float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float InverseLerp (float a, float b, float value) {
			if (a != b) return Clamp01((value - a) / (b - a));
			return 0f;
		}

		public static float Repeat (float t, float length) {
			return Clamp(t - MathF.Floor(t / length) * length, 0f, length);
		}

		public static float DeltaAngle (float current, float target) {
			float delta = Repeat(target - current, 360f);
			if (delta > 180f) delta -= 360f;
			return delta;
		}

		public static float LerpAngle (float a, float b, float t) {
			return a + DeltaAngle(a, b) * Clamp01(t);
		}

		public static float MoveTowards (float current, float target, float maxDelta) {
			if (Abs(target - current) <= maxDelta) return target;
			return current + Sign(target - current) * maxDelta;
		}
	}
}
