// Stand-in for UnityEngine.Application: the save folder (a setting), frame rate, network state, URLs and quitting.
using System;
using System.IO;

namespace UnityEngine {
	public enum NetworkReachability {
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static bool isPlaying => true;

		// UNITY_PERSISTENT_DATA_PATH points the saves elsewhere; the default is a folder in the user's data.
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable ("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty (path))
					path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "boat-race");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public static void OpenURL (string url) {
			Debug.Log ("OpenURL " + url);
		}

		public static void Quit () {
			Host.quitRequested = true;
		}
	}
}
