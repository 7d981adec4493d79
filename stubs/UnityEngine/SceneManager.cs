// Stand-in for UnityEngine.SceneManagement: one loaded scene at a time, built by the builder the host registered; the registered scenes are the build's.
using System.Linq;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		public static int sceneCountInBuildSettings => Engine.scenes.Count;

		public static Scene GetActiveScene () {
			return new Scene { name = Engine.activeScene };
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

	// The build's scenes in the order the host registered them, each at a path named after it.
	public static class SceneUtility {
		public static string GetScenePathByBuildIndex (int buildIndex) {
			return "Assets/Scenes/" + Engine.scenes.Keys.ElementAt (buildIndex) + ".unity";
		}
	}
}
