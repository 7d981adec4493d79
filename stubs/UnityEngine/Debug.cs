// Stand-in for UnityEngine.Debug: the game's log, printed by the host.
using System;

namespace UnityEngine {
	public static class Debug {
		// A release build, as players run it, unless the setting UNITY_DEVELOPMENT_BUILD is "1" or "true".
		public static bool isDebugBuild {
			get {
				string setting = Environment.GetEnvironmentVariable ("UNITY_DEVELOPMENT_BUILD");
				return setting == "1" || string.Equals (setting, "true", StringComparison.OrdinalIgnoreCase);
			}
		}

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
