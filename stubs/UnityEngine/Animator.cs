// Stand-in for UnityEngine.Animator: keeps its parameters, the triggers still pending and the state last played (no clips run here).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		// A copy starts afresh, as a new Animator does: these are not copied by Instantiate.
		readonly Dictionary<string, bool> boolValues = new Dictionary<string, bool> ();
		readonly Dictionary<string, float> floatValues = new Dictionary<string, float> ();
		readonly HashSet<string> triggerValues = new HashSet<string> ();
		[NonSerialized] string playedState;
		[NonSerialized] int playedLayer;
		[NonSerialized] float playedTime;

		public void SetTrigger (string name) {
			triggerValues.Add (name);
		}

		public void ResetTrigger (string name) {
			triggerValues.Remove (name);
		}

		public void SetBool (string name, bool value) {
			boolValues[name] = value;
		}

		public void SetFloat (string name, float value) {
			floatValues[name] = value;
		}

		public void Play (string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			playedState = stateName;
			playedLayer = layer;
			playedTime = normalizedTime;
		}
	}
}
