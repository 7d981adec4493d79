// Stands in for Unity's UnityEngine.Gradient with its GradientColorKey and GradientAlphaKey.
namespace UnityEngine {
	public struct GradientColorKey {
		public Color color;
		public float time;

		public GradientColorKey (Color col, float time) { this.color = col; this.time = time; }
	}

	public struct GradientAlphaKey {
		public float alpha;
		public float time;

		public GradientAlphaKey (float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[System.Serializable]
	public class Gradient {
		// A new gradient is plain opaque white, as in Unity.
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public void SetKeys (GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		// Piecewise linear between keys (sorted by time), held flat before the first and after the last.
		public Color Evaluate (float time) {
			Color c = colorKeys[colorKeys.Length - 1].color;
			for (int i = 0; i < colorKeys.Length; i++) {
				if (time <= colorKeys[i].time) {
					if (i == 0) { c = colorKeys[0].color; break; }
					GradientColorKey k0 = colorKeys[i - 1], k1 = colorKeys[i];
					c = Color.Lerp(k0.color, k1.color, Mathf.InverseLerp(k0.time, k1.time, time));
					break;
				}
			}
			float alpha = alphaKeys[alphaKeys.Length - 1].alpha;
			for (int i = 0; i < alphaKeys.Length; i++) {
				if (time <= alphaKeys[i].time) {
					if (i == 0) { alpha = alphaKeys[0].alpha; break; }
					GradientAlphaKey k0 = alphaKeys[i - 1], k1 = alphaKeys[i];
					alpha = Mathf.Lerp(k0.alpha, k1.alpha, Mathf.InverseLerp(k0.time, k1.time, time));
					break;
				}
			}
			return new Color(c.r, c.g, c.b, alpha);
		}
	}
}
