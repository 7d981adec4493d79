// Stand-in for UnityEngine.Material and Shader: a shader by name, a material's shader, texture and queue, and the global shader values.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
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
		}

		public void SetFloat (string name, float value) {
		}
	}

	public sealed class Shader : Object {
		static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader> ();
		static readonly Dictionary<string, Color> globalColors = new Dictionary<string, Color> ();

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
		}
	}
}
