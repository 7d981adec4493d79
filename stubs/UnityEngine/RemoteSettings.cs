// Stand-in for UnityEngine.RemoteSettings: there is no remote here, so no values arrive and every getter gives its default.
namespace UnityEngine {
	public static class RemoteSettings {
		public static int GetCount () {
			return 0;
		}

		public static int GetInt (string key, int defaultValue) {
			return defaultValue;
		}

		public static float GetFloat (string key, float defaultValue) {
			return defaultValue;
		}
	}
}
