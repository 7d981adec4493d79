// Stand-in for UnityEngine.Animator: no clips run here, so parameters, triggers and states are taken and dropped.
namespace UnityEngine {
	public class Animator : Behaviour {
		public void SetTrigger (string name) {
		}

		public void ResetTrigger (string name) {
		}

		public void SetBool (string name, bool value) {
		}

		public void SetFloat (string name, float value) {
		}

		public void Play (string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
		}
	}
}
