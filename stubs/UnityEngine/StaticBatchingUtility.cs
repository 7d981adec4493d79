// Stand-in for UnityEngine.StaticBatchingUtility: batching is a drawing optimisation, so combining changes nothing here.
namespace UnityEngine {
	public static class StaticBatchingUtility {
		public static void Combine (GameObject staticBatchRoot) {
		}

		public static void Combine (GameObject[] gos, GameObject staticBatchRoot) {
		}
	}
}
