// Scene-building helpers for the host: objects with components, blank art, and the blank fill of
// the references a scene object holds that carry no content of their own.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Kit {
	// An inactive holder for the scene's prefabs and templates: what is under it never wakes.
	public static Transform prefabs;

	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite> ();
	static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip> ();
	static readonly Dictionary<string, Material> materials = new Dictionary<string, Material> ();

	// A new object under parent; a UI object (under a RectTransform, or asked for) gets a RectTransform.
	public static GameObject Obj (string name, Transform parent = null, bool ui = false) {
		ui |= parent is RectTransform;
		var go = ui ? new GameObject (name, typeof (RectTransform)) : new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent, false);
		return go;
	}

	public static T Add<T> (string name, Transform parent = null, bool ui = false) where T : Component {
		return Obj (name, parent, ui).AddComponent<T> ();
	}

	// A prefab or template: made under the inactive holder.
	public static T Prefab<T> (string name) where T : Component {
		return Add<T> (name, prefabs);
	}

	public static Sprite Sprite (string name) {
		if (!sprites.TryGetValue (name, out Sprite s))
			sprites[name] = s = new Sprite (name);
		return s;
	}

	public static AudioClip Clip (string name) {
		if (!clips.TryGetValue (name, out AudioClip c))
			clips[name] = c = AudioClip.Create (name, 44100, 1, 44100, false);
		return c;
	}

	public static Material Material (string name) {
		if (!materials.TryGetValue (name, out Material m))
			materials[name] = m = new Material (Shader.Find ("Standard")) { name = name };
		return m;
	}

	// Fills every serialized field of c that is still empty and holds no content of its own: blank
	// art, and for a Component or GameObject field a new child named after the field, carrying that
	// component (filled the same way when it is one of the game's scripts). Arrays are left as set.
	public static void Fill (Component c) {
		Fill (c, 0, false);
	}

	// Fills only the art fields of c that are still empty (sprites, clips, materials, textures,
	// meshes): for an object whose references the scene sets itself.
	public static void Art (Component c) {
		Fill (c, 0, true);
	}

	static void Fill (Component c, int depth, bool artOnly) {
		foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			if (f.IsNotSerialized || (!f.IsPublic && !f.IsDefined (typeof (SerializeField))))
				continue;
			if (artOnly && (f.FieldType == typeof (GameObject) || typeof (Component).IsAssignableFrom (f.FieldType)))
				continue;
			if (f.DeclaringType.Assembly == typeof (Component).Assembly)
				continue;
			object value = f.GetValue (c);
			if (value is UnityEngine.Object o && o != null)
				continue;
			object blank = Blank (f.FieldType, f.Name, c.transform, depth);
			if (blank != null)
				f.SetValue (c, blank);
		}
	}

	static object Blank (Type t, string name, Transform parent, int depth) {
		if (t == typeof (Sprite))
			return Sprite (name);
		if (t == typeof (AudioClip))
			return Clip (name);
		if (t == typeof (Material))
			return Material (name);
		if (t == typeof (Texture))
			return new Texture (name);
		if (t == typeof (Mesh))
			return new Mesh { name = name };
		if (t == typeof (GameObject))
			return Obj (name, parent);
		if (!typeof (Component).IsAssignableFrom (t) || t.IsAbstract || depth > 3)
			return null;
		GameObject go = Obj (name, parent);
		Component made = t == typeof (Transform) ? go.transform : t == typeof (RectTransform) ? go.AddComponent<RectTransform> () : go.AddComponent (t);
		if (t.Assembly != typeof (Component).Assembly)
			Fill (made, depth + 1, false);
		return made;
	}
}
