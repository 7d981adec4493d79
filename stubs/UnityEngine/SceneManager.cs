// Stand-in for UnityEngine.SceneManagement: one loaded scene at a time, built by the builder the host registered.
namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		public static int sceneCount => 1;

		public static Scene GetActiveScene () {
			return new Scene { name = Engine.activeScene };
		}

		public static Scene GetSceneAt (int index) {
			return GetActiveScene ();
		}

		// As in the engine, the scene changes at the end of the frame; a scene not in the build is
		// an error, and the current scene goes on.
		public static void LoadScene (string sceneName) {
			if (!Engine.scenes.ContainsKey (sceneName)) {
				Debug.LogError ("Scene '" + sceneName + "' can't be loaded: it is not in the build");
				return;
			}
			Engine.pendingScene = sceneName;
		}
	}
}
