// Stand-in for the engine's Instantiate: copies an object tree with its serialized field values,
// pointing references inside the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Clone {
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate (Object original, Transform parent, bool worldSpace, Placement? at) {
			if (original == null)
				throw new ArgumentException ("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				var copy = (Object)New (original.GetType ());
				CopyFields (original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root = CopyTree (source.transform, parent, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields (c, pair.Value, map);
			root.name = source.name + "(Clone)";
			Transform t = root.transform;
			if (at.HasValue) {
				t.position = at.Value.position;
				t.rotation = at.Value.rotation;
			} else if (parent == null || worldSpace) {
				t.position = source.transform.position;
				t.rotation = source.transform.rotation;
			}
			if (!Engine.loading)
				Engine.Activate (t);
			return map[original];
		}

		static GameObject CopyTree (Transform source, Transform parent, Dictionary<Object, Object> map) {
			var t = (Transform)Activator.CreateInstance (source.GetType (), true);
			CopyFields (source, t, map);
			GameObject from = source.gameObject;
			var go = new GameObject (from.name, t, from.activeSelf) { layer = from.layer, tag = from.tag, isStatic = from.isStatic };
			t.AttachClone (parent);
			map[from] = go;
			map[source] = t;
			foreach (Component c in from.components) {
				if (c is Transform)
					continue;
				var copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.gameObject = go;
				go.components.Add (copy);
				map[c] = copy;
				if (copy is MonoBehaviour mb)
					Engine.behaviours.Add (mb);
			}
			foreach (Transform child in source.children)
				CopyTree (child, t, map);
			return go;
		}

		// The engine's own types copy all their state; a script copies what the engine serializes:
		// public fields and [SerializeField] ones, of types it can serialize.
		static void CopyFields (object source, object target, Dictionary<Object, Object> map, int depth = 0) {
			for (Type type = source.GetType (); type != null && type != typeof (Object) && type != typeof (object); type = type.BaseType) {
				if (type == typeof (Component) || type == typeof (MonoBehaviour))
					continue;
				bool engine = type.Assembly == typeof (Object).Assembly;
				foreach (FieldInfo f in type.GetFields (Fields)) {
					if (f.IsInitOnly || f.IsNotSerialized)
						continue;
					if (!engine && ((!f.IsPublic && !f.IsDefined (typeof (SerializeField))) || !Serializable (f.FieldType)))
						continue;
					f.SetValue (target, Copy (f.GetValue (source), map, depth));
				}
			}
		}

		static bool Serializable (Type t) {
			// Any struct passes here; Unity serializes only its own structs and ones marked
			// [Serializable].
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof (string) || typeof (Object).IsAssignableFrom (t))
				return true;
			if (t.IsArray)
				return Serializable (t.GetElementType ());
			// Accepted at any nesting, so a List of Lists or an array of arrays is copied, though
			// Unity serializes neither.
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>))
				return Serializable (t.GetGenericArguments ()[0]);
			return t.IsDefined (typeof (SerializableAttribute), false) && !typeof (Delegate).IsAssignableFrom (t);
		}

		static object Copy (object value, Dictionary<Object, Object> map, int depth) {
			switch (value) {
			// A null field stays null; Unity's serializer has no null for plain serializable
			// classes and gives the copy a new instance.
			case null:
				return null;
			case Object o:
				return map.TryGetValue (o, out Object mapped) ? mapped : o;
			case string _:
				return value;
			case Array array:
				var newArray = (Array)array.Clone ();
				for (int i = 0; i < array.Length; i++)
					newArray.SetValue (Copy (array.GetValue (i), map, depth), i);
				return newArray;
			}
			Type t = value.GetType ();
			if (t.IsValueType)
				return value;
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) {
				var list = (IList)Activator.CreateInstance (t);
				foreach (object item in (IList)value)
					list.Add (Copy (item, map, depth));
				return list;
			}
			// From depth 10 the copy shares the original object; Unity stops serializing nested
			// classes at that depth rather than sharing them.
			if (!t.IsDefined (typeof (SerializableAttribute), false) || value is Delegate || depth >= 10)
				return value;
			object copy = New (t);
			CopyFields (value, copy, map, depth + 1);
			return copy;
		}

		// With its field initializers where it has a constructor without parameters.
		static object New (Type t) {
			return t.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance (t, true)
				: RuntimeHelpers.GetUninitializedObject (t);
		}
	}
}
