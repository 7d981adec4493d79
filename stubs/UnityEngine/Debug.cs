// Stand-in for UnityEngine.Debug: the game's log, printed by the host.
using System;

namespace UnityEngine {
	public static class Debug {
		public static bool isDebugBuild => true;

		public static void Log (object message) {
			Host.Print (message?.ToString () ?? "Null");
		}

		public static void LogError (object message) {
			Host.Print ("Error: " + message);
		}

		public static void LogException (Exception exception) {
			Host.Print ("Exception: " + exception);
		}
	}
}
