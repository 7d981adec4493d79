// Stand-in for UnityEngine.GameObject: a named, layered, tagged holder of components in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool keptOnLoad;
		bool active = true;

		/// <summary>
		/// Any int is kept here; Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public bool isStatic;

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) : this (name, new Type[0]) {
		}

		public GameObject (string name, params Type[] components) {
			this.name = name;
			bool rect = Array.IndexOf (components, typeof (RectTransform)) >= 0;
			AttachTransform (rect ? new RectTransform () : new Transform ());
			Engine.objects.Add (this);
			foreach (Type t in components)
				if (t != typeof (Transform) && t != typeof (RectTransform))
					AddComponent (t);
		}

		// For the clone: a GameObject with a given transform and no lifecycle yet.
		internal GameObject (string name, Transform transform, bool active) {
			this.name = name;
			this.active = active;
			AttachTransform (transform);
			Engine.objects.Add (this);
		}

		void AttachTransform (Transform t) {
			t.gameObject = this;
			components.Add (t);
			transform = t;
		}

		public Transform transform { get; private set; }

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) {
			if (value == active)
				return;
			bool before = activeInHierarchy;
			active = value;
			Engine.ActiveChanged (this, before);
		}

		public Component AddComponent (Type type) {
			if (type == typeof (RectTransform) && !(transform is RectTransform)) {
				var rect = new RectTransform ();
				transform.MoveTo (rect);
				components[0] = rect;
				rect.gameObject = this;
				transform = rect;
				return rect;
			}
			// Only the first type named by each RequireComponent is added; Unity adds every type
			// the attribute names.
			foreach (RequireComponent required in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (required.m_Type0) == null)
					AddComponent (required.m_Type0);
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			Engine.ComponentAdded (c);
			return c;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T> () {
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return default (T);
		}

		public T GetComponentInChildren<T> () {
			return GetComponentInChildren<T> (false);
		}

		public T GetComponentInChildren<T> (bool includeInactive) {
			T[] all = GetComponentsInChildren<T> (includeInactive);
			return all.Length > 0 ? all[0] : default (T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive) {
			var list = new List<T> ();
			Collect (transform, includeInactive, list);
			return list.ToArray ();
		}

		static void Collect<T> (Transform t, bool includeInactive, List<T> list) {
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			foreach (Component c in t.gameObject.components)
				if (c is T item && !c.destroyed)
					list.Add (item);
			foreach (Transform child in t.children)
				Collect (child, includeInactive, list);
		}

		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				if (!t.gameObject.activeInHierarchy)
					continue;
				T found = t.gameObject.GetComponent<T> ();
				if (found != null)
					return found;
			}
			return default (T);
		}

		// The engine's message call (collisions, triggers): every MonoBehaviour of this object
		// that declares the method gets it, with the argument when it takes one.
		public void SendMessageToAll (string methodName, object argument) {
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour mb && !c.destroyed)
					Engine.Call (mb, methodName, argument);
		}
	}
}
