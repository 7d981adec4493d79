// Stand-in for the engine's player loop: the scene's objects, their messages, lifecycle, coroutines and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static bool loading;
		internal static string activeScene = "";
		internal static string pendingScene;

		internal sealed class Invocation {
			internal readonly string method;
			internal float at;
			internal readonly float repeatRate;

			internal Invocation (string method, float at, float repeatRate) {
				this.method = method;
				this.at = at;
				this.repeatRate = repeatRate;
			}
		}

		// A message method declared on the script or a base class, public or not, with 0 or 1 parameter.
		static MethodInfo Find (Type type, string name) {
			if (methods.TryGetValue ((type, name), out MethodInfo found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null && t != typeof (MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (flags))
					if (m.Name == name && m.GetParameters ().Length <= 1 && !m.IsGenericMethod) {
						found = m;
						break;
					}
			methods[(type, name)] = found;
			return found;
		}

		internal static bool Has (MonoBehaviour mb, string name) {
			return Find (mb.GetType (), name) != null;
		}

		internal static object Call (MonoBehaviour mb, string name, object argument = null) {
			MethodInfo m = Find (mb.GetType (), name);
			if (m == null)
				return null;
			object result;
			try {
				result = m.Invoke (mb, m.GetParameters ().Length == 0 ? null : new[] { argument });
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
			// Any message that returns an IEnumerator runs here as a coroutine, Awake and Update
			// included, whereas Unity lets only some messages, such as Start, be coroutines.
			if (result is IEnumerator routine && !mb.destroyed)
				mb.StartCoroutine (routine);
			return result;
		}

		internal static void ComponentAdded (Component c) {
			if (!(c is MonoBehaviour mb))
				return;
			behaviours.Add (mb);
			if (!loading && c.gameObject.activeInHierarchy)
				Wake (mb);
		}

		static void Wake (MonoBehaviour mb) {
			if (!mb.awoken) {
				mb.awoken = true;
				Call (mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Call (mb, "OnEnable");
		}

		internal static void ActiveChanged (GameObject go, bool before) {
			if (loading || before == go.activeInHierarchy)
				return;
			if (before)
				Deactivate (go.transform);
			else
				Activate (go.transform);
		}

		// Awake and OnEnable, object by object down the tree, for what has just become active.
		internal static void Activate (Transform t) {
			GameObject go = t.gameObject;
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
					Wake (mb);
			foreach (Transform child in t.children.ToArray ())
				Activate (child);
		}

		static void Deactivate (Transform t) {
			GameObject go = t.gameObject;
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour mb && mb.awoken) {
					if (mb.enabled)
						Call (mb, "OnDisable");
					foreach (Coroutine co in mb.coroutines.ToArray ())
						co.Stop ();
				}
			foreach (Transform child in t.children.ToArray ())
				if (child.gameObject.activeSelf)
					Deactivate (child);
		}

		internal static void EnabledChanged (Behaviour b) {
			if (loading || !(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				Wake (mb);
			else if (mb.awoken)
				Call (mb, "OnDisable");
		}

		internal static int RootIndex (Transform t) {
			int i = 0;
			foreach (GameObject go in objects) {
				if (go.transform == t)
					return i;
				if (!go.destroyed && go.transform.parent == null)
					i++;
			}
			return -1;
		}

		internal static void ScheduleDestroy (Object obj, float at) {
			pendingDestroys.Add (new KeyValuePair<Object, float> (obj, at));
		}

		internal static void DestroyNow (Object obj) {
			if (obj.destroyed)
				return;
			if (obj is GameObject go) {
				if (go.activeInHierarchy)
					Deactivate (go.transform);
				go.transform.SetParentQuietly (null);
				DestroyTree (go.transform);
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb && mb.awoken) {
					if (mb.enabled && c.gameObject.activeInHierarchy)
						Call (mb, "OnDisable");
					Call (mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyTree (Transform t) {
			foreach (Transform child in t.children.ToArray ())
				DestroyTree (child);
			GameObject go = t.gameObject;
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour mb && mb.awoken)
					Call (mb, "OnDestroy");
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
		}

		internal static void RunStarts () {
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Call (mb, "Start");
				}
		}

		internal static void Broadcast (string message, object argument = null) {
			foreach (MonoBehaviour mb in behaviours.ToArray ())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && Has (mb, message))
					Call (mb, message, argument);
		}

		internal static void RunInvokes () {
			foreach (MonoBehaviour mb in behaviours.ToArray ()) {
				if (mb.invokes.Count == 0 || mb.destroyed || !mb.gameObject.activeInHierarchy)
					continue;
				foreach (Invocation i in mb.invokes.ToArray ()) {
					if (i.at > Time.time)
						continue;
					if (i.repeatRate >= 0f)
						i.at += i.repeatRate;
					else
						mb.invokes.Remove (i);
					Call (mb, i.method);
				}
			}
		}

		internal static void RunCoroutines (bool endOfFrame) {
			foreach (MonoBehaviour mb in behaviours.ToArray ()) {
				if (mb.coroutines.Count == 0 || mb.destroyed || !mb.gameObject.activeInHierarchy)
					continue;
				foreach (Coroutine co in mb.coroutines.ToArray ())
					if (co.WaitsForEndOfFrame == endOfFrame && (endOfFrame || co.lastFrame < Time.frameCount) && co.Ready ())
						co.Advance ();
			}
		}

		/// <summary>
		/// Host.Step calls this after rendering and after the end-of-frame coroutines, so destroyed
		/// objects still take part in that frame's render; Unity destroys them before rendering.
		/// </summary>
		internal static void RunDestroys () {
			foreach (var pending in pendingDestroys.ToArray ())
				if (pending.Value <= Time.time) {
					pendingDestroys.Remove (pending);
					DestroyNow (pending.Key);
				}
			objects.RemoveAll (o => o.destroyed);
			behaviours.RemoveAll (b => b.destroyed);
		}

		internal static void LoadScene (string name) {
			pendingScene = null;
			foreach (GameObject go in objects.ToArray ())
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad)
					DestroyNow (go);
			pendingDestroys.RemoveAll (p => p.Key.destroyed);
			objects.RemoveAll (o => o.destroyed);
			behaviours.RemoveAll (b => b.destroyed);
			activeScene = name;
			int before = objects.Count;
			loading = true;
			try {
				// A name that was never registered throws KeyNotFoundException here, after the old
				// scene's objects are already destroyed; Unity's scene load logs an error instead.
				scenes[name] ();
			} finally {
				loading = false;
			}
			foreach (GameObject go in objects.GetRange (before, objects.Count - before))
				if (go.transform.parent == null)
					Activate (go.transform);
		}
	}
}
