// Stand-in for UnityEngine.ScriptableObject: data assets made by CreateInstance (the scene's content).
using System;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static T CreateInstance<T> () where T : ScriptableObject {
			return (T)CreateInstance (typeof (T));
		}

		public static ScriptableObject CreateInstance (Type type) {
			var so = (ScriptableObject)Activator.CreateInstance (type, true);
			so.name = type.Name;
			return so;
		}
	}
}
