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

		// For the host (not Unity API): what the game has set, read-only.
		public IReadOnlyDictionary<string, bool> bools => boolValues;

		public IReadOnlyDictionary<string, float> floats => floatValues;

		public IReadOnlyCollection<string> pendingTriggers => triggerValues;

		// The state name of the last Play (null before any), its layer (-1 when not given) and its
		// normalized start time (negative infinity when not given).
		public string lastPlayedState => playedState;

		public int lastPlayedLayer => playedLayer;

		public float lastPlayedTime => playedTime;
	}
}
