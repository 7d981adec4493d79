// Stands in for Unity's UnityEngine.AnimationCurve and its Keyframe.
using System.Collections.Generic;

namespace UnityEngine {
	public struct Keyframe {
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe (float time, float value) { this.time = time; this.value = value; this.inTangent = 0f; this.outTangent = 0f; }
		public Keyframe (float time, float value, float inTangent, float outTangent) {
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[System.Serializable]
	public class AnimationCurve {
		// Kept sorted by time.
		List<Keyframe> list = new List<Keyframe>();

		public AnimationCurve () { }
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys {
			get { return list.ToArray(); }
			set {
				list = new List<Keyframe>(value);
				list.Sort((p, q) => p.time.CompareTo(q.time));
			}
		}

		// Returns the new key's index, or -1 when a key already sits at that time.
		public int AddKey (Keyframe key) {
			int i = 0;
			while (i < list.Count && list[i].time < key.time) i++;
			if (i < list.Count && list[i].time == key.time) return -1;
			list.Insert(i, key);
			return i;
		}

		// Cubic Hermite between neighbouring keys with their tangents; held at the end values outside.
		public float Evaluate (float time) {
			if (list.Count == 0) return 0f;
			if (time <= list[0].time) return list[0].value;
			Keyframe last = list[list.Count - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (list[i].time < time) i++;
			Keyframe k0 = list[i - 1], k1 = list[i];
			float dt = k1.time - k0.time;
			float s = (time - k0.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
