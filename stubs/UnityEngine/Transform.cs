// Stand-in for UnityEngine.Transform: position, rotation and scale in a parent-child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public int childCount => children.Count;

		public Transform GetChild (int index) {
			return children[index];
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}

		public int GetSiblingIndex () {
			return parentTransform == null ? Engine.RootIndex (this) : parentTransform.children.IndexOf (this);
		}

		public void SetParent (Transform newParent) {
			SetParent (newParent, true);
		}

		public void SetParent (Transform newParent, bool worldPositionStays) {
			if (newParent == parentTransform)
				return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			if (worldPositionStays) {
				Vector3 parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
				localScale = new Vector3 (Divide (scale.x, parentScale.x), Divide (scale.y, parentScale.y), Divide (scale.z, parentScale.z));
				rotation = rot;
				position = pos;
			}
			Engine.ActiveChanged (gameObject, wasActive);
		}

		static float Divide (float a, float b) {
			return b == 0f ? a : a / b;
		}

		// Hands the hierarchy place and local values to a replacing transform (AddComponent<RectTransform>).
		internal void MoveTo (Transform other) {
			other.localPosition = localPosition;
			other.localRotation = localRotation;
			other.localScale = localScale;
			other.parentTransform = parentTransform;
			if (parentTransform != null)
				parentTransform.children[parentTransform.children.IndexOf (this)] = other;
			other.children.AddRange (children);
			foreach (Transform c in children)
				c.parentTransform = other;
			children.Clear ();
		}

		internal void SetParentQuietly (Transform newParent) {
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			AttachClone (newParent);
		}

		internal void AttachClone (Transform clonedParent) {
			parentTransform = clonedParent;
			if (clonedParent != null)
				clonedParent.children.Add (this);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale);

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		/// <summary>
		/// Only forward and up are given here; Unity's Transform also has right, Rotate, Translate,
		/// LookAt, Find and more, which code built against this stub cannot call.
		/// </summary>
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint (Vector3 point) {
			Vector3 p = localPosition + localRotation * Vector3.Scale (localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint (p);
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint (point);
			p = Quaternion.Inverse (localRotation) * (p - localPosition);
			return new Vector3 (Divide (p.x, localScale.x), Divide (p.y, localScale.y), Divide (p.z, localScale.z));
		}

		public Vector3 TransformDirection (Vector3 direction) {
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection (Vector3 direction) {
			return Quaternion.Inverse (rotation) * direction;
		}
	}
}
