// The host's side of the engine stand-in (not Unity API): start/ and the tests register scenes, run frames and set input.
using System;
using System.IO;

namespace UnityEngine {
	public static partial class Host {
		// Where the game's log goes.
		public static TextWriter output = Console.Out;
		public static bool quitRequested;

		internal static void Print (string line) {
			output.WriteLine (line);
		}

		public static void RegisterScene (string name, Action builder) {
			Engine.scenes[name] = builder;
		}

		// Loads a scene at once: what was there is destroyed, the builder runs, then the new objects wake.
		public static void LoadScene (string name) {
			Engine.LoadScene (name);
		}

		// One frame: Start, fixed steps with physics, Update, invokes, coroutines, tweens, LateUpdate,
		// the cameras' render messages, end-of-frame coroutines, destruction, then a scene change that was asked for.
		public static void Step (float dt) {
			Time.Advance (dt);
			Engine.RunStarts ();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.frameTime + 1e-5f) {
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try {
					Engine.Broadcast ("FixedUpdate");
					Physics.Simulate (Time.fixedDeltaTime);
				} finally {
					Time.inFixedStep = false;
				}
			}
			Engine.RunStarts ();
			Engine.Broadcast ("Update");
			Engine.RunInvokes ();
			Engine.RunCoroutines (false);
			LeanTween.Update ();
			Engine.Broadcast ("LateUpdate");
			Render ();
			Engine.RunCoroutines (true);
			Engine.RunDestroys ();
			Input.EndFrame ();
			if (Engine.pendingScene != null)
				Engine.LoadScene (Engine.pendingScene);
		}

		// The player leaves the game, as on a phone: the scripts hear that it pauses, then that it quits.
		public static void Leave () {
			Engine.Broadcast ("OnApplicationPause", true);
			Engine.Broadcast ("OnApplicationQuit");
		}

		// Runs frames of dt seconds until the time has passed or the game quits.
		public static void Run (float seconds, float dt = 1f / 60f) {
			for (float t = 0f; t < seconds - 1e-6f && !quitRequested; t += dt)
				Step (dt);
		}

		// The screen touch (mouse button 0) and where it is.
		public static void SetTouch (bool held, Vector2 position) {
			Input.mouseHeld = held;
			Input.mousePosition = position;
		}

		public static void SetKey (KeyCode key, bool held) {
			if (held)
				Input.keysHeld.Add (key);
			else
				Input.keysHeld.Remove (key);
		}
	}
}
