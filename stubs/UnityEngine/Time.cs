// Stand-in for UnityEngine.Time: the simulated clock that the host advances frame by frame.
namespace UnityEngine {
	public static class Time {
		static float frameDelta;
		internal static bool inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float time => inFixedStep ? fixedTime : frameTime;

		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

		public static float unscaledDeltaTime { get; private set; }

		public static float realtimeSinceStartup { get; private set; }

		public static int frameCount { get; private set; }

		internal static float frameTime;
		internal static float fixedTime;

		internal static void Advance (float dt) {
			unscaledDeltaTime = dt;
			// This advances with each simulated frame, unlike Unity, where it reads the real
			// clock.
			realtimeSinceStartup += dt;
			frameDelta = dt * timeScale;
			frameTime += frameDelta;
			frameCount++;
		}
	}
}
