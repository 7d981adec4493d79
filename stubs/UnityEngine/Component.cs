// Stand-in for UnityEngine.Component and Behaviour: parts of a GameObject; a Behaviour can be switched off.
using System.Linq;

namespace UnityEngine {
	public class Component : Object {
		GameObject owner;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform => owner.transform;

		public override string name {
			get { return owner != null ? owner.name : base.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T> () {
			return owner.GetComponent<T> ();
		}

		public T[] GetComponents<T> () {
			return owner.components.Where (c => !c.destroyed).OfType<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> () {
			return owner.GetComponentInChildren<T> (false);
		}

		public T[] GetComponentsInChildren<T> () {
			return owner.GetComponentsInChildren<T> (false);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive) {
			return owner.GetComponentsInChildren<T> (includeInactive);
		}

		public T GetComponentInParent<T> () {
			return owner.GetComponentInParent<T> ();
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled)
					return;
				isEnabled = value;
				Engine.EnabledChanged (this);
			}
		}
	}
}
