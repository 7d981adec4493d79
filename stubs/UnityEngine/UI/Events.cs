// Stand-in for UnityEngine.Events: UnityEvent with its runtime listeners and the calls the scene wired (copied by Instantiate).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	// A call the scene wired: a public method, by name, on a target object, with a fixed argument,
	// or with the event's own value when the argument is null and the event carries one.
	[Serializable]
	internal sealed class PersistentCall {
		public Object target;
		public string methodName;
		public object argument;

		internal MethodInfo Find (Type dynamicType) {
			Type argumentType = argument != null ? argument.GetType () : dynamicType;
			MethodInfo withoutArgument = null;
			foreach (MethodInfo m in target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public)) {
				if (m.Name != methodName || m.IsGenericMethodDefinition)
					continue;
				ParameterInfo[] parameters = m.GetParameters ();
				if (argumentType != null && parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom (argumentType))
					return m;
				if (parameters.Length == 0 && argument == null)
					withoutArgument = m;
			}
			return withoutArgument;
		}

		internal void Invoke (Type dynamicType, object value) {
			if (target == null)
				return;
			MethodInfo m = Find (dynamicType);
			try {
				m.Invoke (target, m.GetParameters ().Length == 0 ? null : new[] { argument ?? value });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}
	}

	[Serializable]
	public abstract class UnityEventBase {
		List<PersistentCall> persistentCalls = new List<PersistentCall> ();

		// The type of the value the event passes on, for calls that take it.
		internal virtual Type DynamicType => null;

		// Host only (not Unity API): wires a call as the scene does, e.g. a button to
		// GuiControl.OpenShop; Instantiate copies it and points it at the copy's component.
		public void AddPersistentListener (Object target, string methodName, object argument = null) {
			var call = new PersistentCall { target = target, methodName = methodName, argument = argument };
			if (call.Find (DynamicType) == null)
				throw new ArgumentException ("No public method " + methodName + " taking " + (argument?.GetType () ?? DynamicType)?.Name + " or nothing on " + target);
			persistentCalls.Add (call);
		}

		// The scene's calls run first, then the ones added at run time.
		internal void InvokePersistent (object value) {
			foreach (PersistentCall call in persistentCalls.ToArray ())
				call.Invoke (DynamicType, value);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		[NonSerialized]
		List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) {
			listeners.Add (call);
		}

		public void Invoke () {
			InvokePersistent (null);
			foreach (UnityAction call in listeners.ToArray ())
				call ();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase {
		internal override Type DynamicType => typeof (T0);

		public void Invoke (T0 arg0) {
			InvokePersistent (arg0);
		}
	}
}
