// Stand-in for the engine's inspector and script attributes: they only mark fields and classes.
using System;

namespace UnityEngine {
	[AttributeUsage (AttributeTargets.Field)]
	public class PropertyAttribute : Attribute {
	}

	public class HeaderAttribute : PropertyAttribute {
		public HeaderAttribute (string header) {
		}
	}

	public class RangeAttribute : PropertyAttribute {
		/// <summary>
		/// Keeps neither min nor max, unlike Unity's RangeAttribute, which holds both as fields.
		/// </summary>
		public RangeAttribute (float min, float max) {
		}
	}

	public class SpaceAttribute : PropertyAttribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type m_Type0;

		/// <summary>
		/// Takes one type only, where Unity's RequireComponent also has constructors for two and
		/// three types.
		/// </summary>
		public RequireComponent (Type requiredComponent) {
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute {
		public string menuName;
		public string fileName;
		public int order;
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName, int order) {
		}
	}
}

namespace UnityEngine.Serialization {
	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute {
		public FormerlySerializedAsAttribute (string oldName) {
		}
	}
}
