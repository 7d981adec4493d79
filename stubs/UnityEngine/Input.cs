// Stand-in for UnityEngine.Input: the touch (mouse button 0), keys and axes, as the host sets them.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode {
		None = 0,
		Escape = 27,
		UpArrow = 273,
		Joystick1Button0 = 350,
		Joystick1Button1,
		Joystick1Button2,
		Joystick1Button3,
		Joystick1Button4,
		Joystick1Button5,
		Joystick1Button6,
		Joystick1Button7,
		Joystick1Button8,
		Joystick1Button9,
		Joystick1Button10,
		Joystick1Button11,
		Joystick1Button12,
		Joystick1Button13,
		Joystick1Button14,
		Joystick1Button15,
		Joystick1Button16,
		Joystick1Button17,
		Joystick1Button18,
		Joystick1Button19
	}

	public static class Input {
		internal static bool mouseHeld;
		static bool mouseHeldLastFrame;
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> keysHeldLastFrame = new HashSet<KeyCode> ();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButton (int button) {
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouseHeld && !mouseHeldLastFrame;
		}

		public static bool GetKey (KeyCode key) {
			return keysHeld.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return keysHeld.Contains (key) && !keysHeldLastFrame.Contains (key);
		}

		// A phone has no keyboard or joystick axes.
		public static float GetAxis (string axisName) {
			return 0f;
		}

		// At the end of a frame, what is held becomes what was held.
		internal static void EndFrame () {
			mouseHeldLastFrame = mouseHeld;
			keysHeldLastFrame.Clear ();
			keysHeldLastFrame.UnionWith (keysHeld);
		}
	}
}
