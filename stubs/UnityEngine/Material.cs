// Stand-in for UnityEngine.Material and Shader: a shader by name, a material's shader, texture, queue and float properties, and the global shader values.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		// Not copied by Instantiate; new Material (source) copies them.
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();

		public Shader shader;
		public Texture mainTexture;
		public int renderQueue = 2000;

		public Material (Shader shader) {
			this.shader = shader;
		}

		public Material (Material source) {
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			foreach (var pair in source.floats)
				floats[pair.Key] = pair.Value;
		}

		public void SetFloat (string name, float value) {
			floats[name] = value;
		}

		// What SetFloat set, or 0 (the host reads it).
		public float GetFloat (string name) {
			return floats.TryGetValue (name, out float value) ? value : 0f;
		}
	}

	public sealed class Shader : Object {
		static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader> ();
		static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color> ();
		static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float> ();

		Shader () {
		}

		// Every shader name is there: the same Shader for the same name.
		public static Shader Find (string name) {
			if (!loaded.TryGetValue (name, out Shader shader) || shader == null)
				loaded[name] = shader = new Shader { name = name };
			return shader;
		}

		public static void SetGlobalColor (string name, Color value) {
			globalColors[name] = value;
		}

		// What SetGlobalColor set, or clear black.
		public static Color GetGlobalColor (string name) {
			return globalColors.TryGetValue (name, out Color value) ? value : new Color (0f, 0f, 0f, 0f);
		}

		public static void SetGlobalFloat (string name, float value) {
			globalFloats[name] = value;
		}
	}
}
