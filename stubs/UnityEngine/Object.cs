// Stand-in for UnityEngine.Object: the base of everything the engine owns; a destroyed object equals null.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// A destroyed object counts as null in ==, !=, bool and Equals. Ids come from one static
	/// counter, Destroy only schedules removal, and FindObjectsOfType skips inactive objects and
	/// disabled Behaviours.
	/// </summary>
	public class Object {
		static int nextId = 1;
		readonly int instanceId = nextId++;
		internal bool destroyed;
		string objectName = "";

		public HideFlags hideFlags;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID () {
			return instanceId;
		}

		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return o != null;
		}

		public override bool Equals (object other) {
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode () {
			return instanceId;
		}

		public override string ToString () {
			return name + " (" + GetType ().FullName + ")";
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)Clone.Instantiate (original, null, false, null);
		}

		public static T Instantiate<T> (T original, Transform parent) where T : Object {
			return (T)Clone.Instantiate (original, parent, false, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Clone.Instantiate (original, null, false, new Placement (position, rotation));
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			return (T)Clone.Instantiate (original, parent, false, new Placement (position, rotation));
		}

		public static void Destroy (Object obj) {
			Destroy (obj, 0f);
		}

		public static void Destroy (Object obj, float t) {
			if (obj == null)
				return;
			Engine.ScheduleDestroy (obj, Time.time + t);
		}

		public static void DestroyImmediate (Object obj) {
			if (obj == null)
				return;
			Engine.DestroyNow (obj);
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			var found = new List<T> ();
			foreach (GameObject go in Engine.objects.ToArray ()) {
				if (go == null || !go.activeInHierarchy)
					continue;
				if (go is T g)
					found.Add (g);
				foreach (Component c in go.components)
					if (c is T t && (!(c is Behaviour b) || b.enabled))
						found.Add (t);
			}
			return found.ToArray ();
		}
	}

	internal struct Placement {
		public Vector3 position;
		public Quaternion rotation;

		public Placement (Vector3 position, Quaternion rotation) {
			this.position = position;
			this.rotation = rotation;
		}
	}

	/// <summary>
	/// Unity's enum has many flags, but this stub defines only this one.
	/// </summary>
	public enum HideFlags {
		HideAndDontSave = 61
	}
}
